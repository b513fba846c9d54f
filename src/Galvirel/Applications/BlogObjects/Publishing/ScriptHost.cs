using System.Collections;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// Runs JScript through Jint, with the named objects in its scope.
	/// </summary>
	internal class ScriptHost
	{
		private ScriptHost()
		{
		}

		public static Jint.Native.JsValue Eval(string code, IDictionary scope)
		{
			Jint.Engine engine = new Jint.Engine();
			foreach (DictionaryEntry de in scope)
			{
				engine.SetValue((string)de.Key, de.Value);
			}
			return engine.Evaluate(code);
		}
	}
}
