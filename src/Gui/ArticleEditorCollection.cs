using System;
using System.Collections;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// The article editors that are open, found by position or by editor id
	/// ("&lt;blog id&gt;_&lt;article id&gt;_EDITOR").
	/// </summary>
	public class ArticleEditorCollection : CollectionBase {
		public ArticleEditorCollection() {
		}

		public ArticleEditor this[int index] {
			get {
				return (ArticleEditor)this.List[index];
			}
		}

		/// <summary>
		/// The editor of that id; null when none is open.
		/// </summary>
		public ArticleEditor this[string id] {
			get {
				foreach (ArticleEditor ae in this.List) {
					if (ae.Id == id) {
						return ae;
					}
				}
				return null;
			}
		}

		public void Add(ArticleEditor editor) {
			this.List.Add(editor);
		}

		public void Remove(ArticleEditor editor) {
			this.List.Remove(editor);
		}
	}
}
