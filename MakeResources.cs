// Build tool: makes the forms' .resources (blank placeholder images, image lists and icons) and the
// silent sounds listed in src/Resources/FormResources.txt, with Mono's own writers, so that Mono's
// ResourceManager reads them. Run by PersonalClient2.csproj: mono MakeResources.exe <list> <namespace> <folder>
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Windows.Forms;

class MakeResources
{
	static void Main(string[] args)
	{
		Hashtable writers = new Hashtable();
		Directory.CreateDirectory(args[2]);
		foreach (string line in File.ReadAllLines(args[0]))
		{
			string[] f = line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length == 0 || f[0].StartsWith("#"))
				continue;
			if (f[0] == "sound")
			{
				File.WriteAllBytes(Path.Combine(args[2], args[1] + "." + f[1]), SilentWav());
				continue;
			}
			string file = Path.Combine(args[2], args[1] + "." + f[0] + ".resources");
			if (writers[file] == null)
				writers[file] = new ResourceWriter(file);
			((ResourceWriter)writers[file]).AddResource(f[1], Placeholder(f[2], f.Length > 3 ? int.Parse(f[3]) : 0));
		}
		foreach (ResourceWriter w in writers.Values)
			w.Close();
	}

	static object Placeholder(string kind, int count)
	{
		switch (kind)
		{
			case "icon16":
				return new Icon(new MemoryStream(BlankIcon(16)));
			case "icon32":
				return new Icon(new MemoryStream(BlankIcon(32)));
			case "image16":
				return new Bitmap(16, 16);
			default:
				int size = kind == "images32" ? 32 : 16;
				ImageList list = new ImageList();
				list.ImageSize = new Size(size, size);
				list.ColorDepth = ColorDepth.Depth32Bit;
				Image[] images = new Image[count];
				for (int i = 0; i < count; i++)
				{
					images[i] = new Bitmap(size, size);
					list.Images.Add(images[i]);
				}
				// Mono's streamer made from a list leaves its size and images unset, and can't
				// be written until they are.
				ImageListStreamer streamer = list.ImageStream;
				typeof(ImageListStreamer).GetField("image_size", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(streamer, list.ImageSize);
				typeof(ImageListStreamer).GetField("images", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(streamer, images);
				return streamer;
		}
	}

	/// <summary>A transparent icon file of one 32-bit image.</summary>
	static byte[] BlankIcon(int size)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		int xor = size * size * 4, and = (size + 31) / 32 * 4 * size;
		w.Write((short)0); w.Write((short)1); w.Write((short)1);
		w.Write((byte)size); w.Write((byte)size); w.Write((short)0); w.Write((short)1); w.Write((short)32);
		w.Write(40 + xor + and); w.Write(22);
		w.Write(40); w.Write(size); w.Write(size * 2); w.Write((short)1); w.Write((short)32);
		w.Write(0); w.Write(xor + and); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
		w.Write(new byte[xor]);
		w.Write(new byte[and]);
		return ms.ToArray();
	}

	/// <summary>A tenth of a second of silence, 8 kHz, 8-bit mono.</summary>
	static byte[] SilentWav()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		int samples = 800;
		w.Write("RIFF".ToCharArray()); w.Write(36 + samples); w.Write("WAVEfmt ".ToCharArray());
		w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
		w.Write("data".ToCharArray()); w.Write(samples);
		for (int i = 0; i < samples; i++)
			w.Write((byte)128);
		return ms.ToArray();
	}
}
