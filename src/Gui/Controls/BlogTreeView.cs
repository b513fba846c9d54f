/*
 * Shows a set of loaded blogs as a Windows Forms tree and keeps that tree in step with the blog
 * objects. Each blog gets a root node with Articles and Deleted Articles children and a Drops
 * group, where every drop has Scripts and Templates groups listing its items. Every node's Tag is
 * a string of an item id plus a type suffix such as "__BLOG" or "__DROP"; the Is...Node tests read
 * that suffix, and the ...FromNode lookups strip it and index the blog, drop, template or script
 * collections by the remaining id. Changes in the blog collection, the primary blog or a blog's
 * drop list all call UpdateTree, which reconciles nodes by position, while renames of a blog or
 * drop only retitle its node.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls
{
	/// <summary>
	/// The control's own font is bold Tahoma from InitializeComponent; nodes that must look regular
	/// get their own NodeFont derived from it.
	/// </summary>
	public class BlogTreeView : System.Windows.Forms.TreeView
	{
		/// <summary>
		/// Designer container; it is only released in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BlogTreeView()
		{
			InitializeComponent();

			// The field initializer for clnLoadedBlogs runs before this body, so the collection
			// already exists when its events are hooked.
			LoadedBlogs.CollectionChanged+=new EventHandler(OpenBlogs_CollectionChanged);
			LoadedBlogs.PrimaryBlogChanged+=new EventHandler(LoadedBlogs_PrimaryBlogChanged);
		}

		/// <summary>
		/// Any change the collection reports rebuilds the tree through UpdateTree.
		/// </summary>
		private void OpenBlogs_CollectionChanged(object sender, EventArgs e)
		{
			UpdateTree();
		}

		/// <summary>
		/// Releases the designer container only on explicit disposal, not from a finalizer, then
		/// defers to the TreeView base.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Font=new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		}
		#endregion

		/// <summary>
		/// Root node i is meant to show LoadedBlogs[i]; UpdateTree keeps that pairing by position.
		/// </summary>
		BlogCollection clnLoadedBlogs=new BlogCollection();
		public BlogCollection LoadedBlogs
		{
			get{return clnLoadedBlogs;}
		}

		/// <summary>
		/// Returns an already loaded blog with the same Id and SourceFile instead of adding a
		/// duplicate, so callers should use the return value. A new blog is appended and its
		/// SettingChanged hooked so renames retitle its node; if anything throws, the error is
		/// shown and the passed blog is returned whether or not it was added.
		/// </summary>
		public Blog AddBlog(Blog blog)
		{
			try
			{
				for (int i=0; i<LoadedBlogs.Count; i++)
				{
					if (LoadedBlogs[i].Id==blog.Id && LoadedBlogs[i].SourceFile==blog.SourceFile)
					{
						return LoadedBlogs[i];
					}
				}

				LoadedBlogs.Add(blog);
				blog.SettingChanged+=new Galvirel.Applications.StringModifiedEventHandler(Blog_SettingChanged);
			}
			catch (Exception ex)
			{
				App.ShowErrorMessage(ex);
			}			
			return blog;
		}

		/// <summary>
		/// Builds a Blog from the file, then applies the same duplicate check as AddBlog, returning
		/// the loaded instance when Id and SourceFile match. If the Blog constructor throws, the
		/// error is shown and null is returned; if a later step throws, the new blog is returned
		/// even if it was not added.
		/// </summary>
		public Blog LoadBlog(string blogFile)
		{
			Blog bo=null;
			try
			{
				bo=new Blog(blogFile);

				for (int i=0; i<LoadedBlogs.Count; i++)
				{
					if (LoadedBlogs[i].Id==bo.Id && LoadedBlogs[i].SourceFile==bo.SourceFile)
					{
						return LoadedBlogs[i];
					}
				}

				LoadedBlogs.Add(bo);
				bo.SettingChanged+=new Galvirel.Applications.StringModifiedEventHandler(Blog_SettingChanged);
			}
			catch (Exception ex)
			{
				App.ShowErrorMessage(ex);
			}
			return bo;
		}

		/// <summary>
		/// Delegates to the collection; the tree reacts through the PrimaryBlogChanged subscription
		/// made in the constructor.
		/// </summary>
		public Blog PrimaryBlog
		{
			get{return LoadedBlogs.PrimaryBlog;}
			set{LoadedBlogs.PrimaryBlog=value;}
		}

		/// <summary>
		/// Reconciles root nodes with LoadedBlogs by position: a missing or mismatched node at
		/// index i gets a new node inserted in front of it, and surplus nodes are cut from the end.
		/// For example, with blogs [B] and nodes [A, B], a new B node is inserted at 0 giving [B,
		/// A, B], and the trim leaves only that new node.
		/// </summary>
		public void UpdateTree()
		{
			// Holds the root nodes made in this pass so only they are expanded at the end;
			// existing nodes keep their expand state.
			ArrayList aniTreeCreatedNodes=new ArrayList();

			for (int i=0; i<LoadedBlogs.Count; i++)
			{
				Blog blog=LoadedBlogs[i];

				if (Nodes.Count<=i)
				{
					TreeNode newNode=CreateBlogNode(blog);
					Nodes.Insert(i, newNode);
					aniTreeCreatedNodes.Add (newNode);
				}

				// Also runs right after the insert above; the fresh node then matches, so nothing
				// more is inserted.
				if (Nodes[i].Tag.ToString()!=blog.Id + "__BLOG")
				{
					TreeNode newNode=CreateBlogNode(blog);
					Nodes.Insert(i, newNode);
					aniTreeCreatedNodes.Add (newNode);
				}
			}

			// Mismatched nodes pushed right by the inserts end up past LoadedBlogs.Count and are
			// dropped here.
			while (Nodes.Count>LoadedBlogs.Count)
			{
				Nodes.RemoveAt(Nodes.Count-1);
			}

			for (int i=0; i<Nodes.Count;i++)
			{
				if (IsBlogNode (Nodes[i]))
				{
					Blog BlogItem=BlogFromNode(Nodes[i]);
					

					// Only the primary blog's root is bold; a font is replaced only when its
					// current weight is wrong.
					if (BlogItem==PrimaryBlog && Nodes[i].NodeFont.Bold==false)
					{
						Nodes[i].NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
					}
					else if (BlogItem!=PrimaryBlog && Nodes[i].NodeFont.Bold==true)
					{
						Nodes[i].NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
					}
					
					// Rebuilds the drop, script and template branches beneath each blog root.
					CheckBlogDropsNode(Nodes[i]);
				}			
			}

			for (int i=0; i<aniTreeCreatedNodes.Count;i++)
			{
				((TreeNode)aniTreeCreatedNodes[i]).Expand();
			}

			// Listeners of TreeUpdated run once the structure is final but before the titles below
			// are refreshed.
			if (TreeUpdatedEvent!=null)
			{
				TreeUpdatedEvent.Invoke(this, new EventArgs());
			}
			
			
			// Titles are set last, as at creation, with the file-name suffix of ResetBlogNodeText.
			for (int i=0; i<Nodes.Count;i++)
			{
				Blog BlogItem=BlogFromNode(Nodes[i]);
				if (BlogItem!=null) ResetBlogNodeText(Nodes[i], BlogItem, BlogItem.Name);
			}
		}

		#region Node Retrievers
		public bool IsArticlesTypeNode (TreeNode node)
		{
			return IsArticlesNode(node) || IsDeletedArticlesNode(node);
		}

		/// <summary>
		/// Tests only the tag's last ten characters; a "__DELETEDARTICLES" tag ends in
		/// "EDARTICLES", so the two article tests never both hold.
		/// </summary>
		public bool IsArticlesNode (TreeNode node)
		{
			if (node==null) return false;

			string ts=node.Tag.ToString();
			string ttype="";
			// A tag shorter than the suffix makes Substring throw; the catch leaves ttype empty,
			// so the answer is false.
			try{ttype=ts.Substring(ts.Length-10);}catch{}
			if (ttype=="__ARTICLES") return true;
				
			return false;
		}
	
		public bool IsDeletedArticlesNode (TreeNode node)
		{
			if (node==null) return false;

			string ts=node.Tag.ToString();
			string ttype="";
			try{ttype=ts.Substring(ts.Length-17);}catch{}
			if (ttype=="__DELETEDARTICLES") return true;
				
			return false;
		}
	
		/// <summary>
		/// Root node tags are built as blog.Id + "__BLOG", and no other suffix used here ends in
		/// those six characters.
		/// </summary>
		public bool IsBlogNode (TreeNode node)
		{
			if (node==null) return false;

			string ts=node.Tag.ToString();
			string ttype="";
			try{ttype=ts.Substring(ts.Length-6);}catch{}
			if (ttype=="__BLOG") return true;
				
			return false;
		}

		public bool IsDropsNode (TreeNode node)
		{
			if (node==null) return false;
			if (node.Tag.ToString().Substring(node.Tag.ToString().Length-7)=="__DROPS") return true;
			return false;
		}
	
		/// <summary>
		/// The last six characters of a "__DROPS" tag are "_DROPS", so a drops group never passes
		/// this test; the template and script pairs split the same way.
		/// </summary>
		public bool IsDropNode (TreeNode node)
		{
			if (node==null) return false;
			if (node.Tag.ToString().Substring(node.Tag.ToString().Length-6)=="__DROP") return true;
			return false;
		}

		public bool IsTemplatesNode (TreeNode node)
		{
			if (node==null) return false;
			if (node.Tag.ToString().Substring(node.Tag.ToString().Length-11)=="__TEMPLATES") return true;
			return false;
		}
	
		public bool IsTemplateNode (TreeNode node)
		{
			if (node==null) return false;
			if (node.Tag.ToString().Substring(node.Tag.ToString().Length-10)=="__TEMPLATE") return true;
			return false;
		}

		/// <summary>
		/// A Templates group counts only when its parent is a drop node.
		/// </summary>
		public bool IsDropTemplatesNode (TreeNode node)
		{
			if (node==null) return false;
			if (IsTemplatesNode(node)==true && IsDropNode(node.Parent)==true) return true;
			return false;
		}
	
		/// <summary>
		/// A template leaf must sit in a Templates group that itself sits under a drop, so the
		/// check reaches two parents up.
		/// </summary>
		public bool IsDropTemplateNode (TreeNode node)
		{
			if (node==null) return false;
			if (IsTemplateNode(node)==true && IsDropTemplatesNode(node.Parent)==true) return true;
			return false;
		}

		public bool IsScriptsNode (TreeNode node)
		{
			if (node==null) return false;
			if (node.Tag.ToString().Substring(node.Tag.ToString().Length-9)=="__SCRIPTS") return true;
			return false;
		}
	
		public bool IsScriptNode (TreeNode node)
		{
			if (node==null) return false;
			if (node.Tag.ToString().Substring(node.Tag.ToString().Length-8)=="__SCRIPT") return true;
			return false;
		}

		public bool IsDropScriptsNode (TreeNode node)
		{
			if (node==null) return false;
			if (IsScriptsNode(node)==true && IsDropNode(node.Parent)==true) return true;
			return false;
		}
		/// <summary>
		/// Has no null test of its own; IsScriptNode returns false for null and the &amp;&amp;
		/// stops there.
		/// </summary>
		public bool IsDropScriptNode (TreeNode node)
		{
			if (IsScriptNode(node)==true && IsDropScriptsNode(node.Parent)==true) return true;
			return false;
		}
		#endregion

		#region Open Blog Tree Intelligence
		/// <summary>
		/// Makes the Drops group under a blog root mirror BlogItem.Drops by position, with the same
		/// insert-then-trim scheme as UpdateTree, and descends into each drop via
		/// CheckBlogDropNode. Returns false only when the node resolves to no loaded blog.
		/// </summary>
		public bool CheckBlogDropsNode(TreeNode blogNode)
		{
			ArrayList CreatedNodes=new ArrayList();
			Blog BlogItem=BlogFromNode(blogNode);
			if (BlogItem==null) return false;

			TreeNode DropsNode=null;
			for (int i=0; i<blogNode.Nodes.Count;i++)
			{
				TreeNode tNode=blogNode.Nodes[i];
				// The length test keeps Substring in range for short tags; the first child ending
				// in "__DROPS" is taken.
				if (tNode.Tag.ToString().Length>=7 && 
					tNode.Tag.ToString().Substring(tNode.Tag.ToString().Length-7)=="__DROPS")
				{
					DropsNode=tNode;
					break;
				}
			}
			
			// A root missing its Drops group gets a fresh, fully built one appended after its
			// other children.
			if (DropsNode==null)
			{
				DropsNode=CreateDropsNode(BlogItem);
				blogNode.Nodes.Add(DropsNode);
			}

			//check that it has a child for each drop
			for (int i=0; i<BlogItem.Drops.Count; i++)
			{
				Drop drop=BlogItem.Drops[i];

				if (DropsNode.Nodes.Count<=i)
				{
					TreeNode newNode=CreateDropNode(drop);
					DropsNode.Nodes.Insert(i, newNode);
					CreatedNodes.Add (newNode);
				}

				if (DropsNode.Nodes[i].Tag.ToString()!=drop.Id + "__DROP") 
				{
					TreeNode newNode=CreateDropNode(drop);
					DropsNode.Nodes.Insert(i, newNode);
				}

				// A drop node whose drop can't be resolved is removed and i is stepped back, so
				// the same position is compared again with the same drop on the next pass.
				if (CheckBlogDropNode(DropsNode.Nodes[i])==false)
				{
					DropsNode.Nodes.RemoveAt(i);
					i-=1;
				}
			}

			// Nodes displaced by inserts, or left over from removed drops, fall off the end here.
			while (DropsNode.Nodes.Count>BlogItem.Drops.Count)
			{
				DropsNode.Nodes.RemoveAt(DropsNode.Nodes.Count-1);
			}

			return true;
		}

		/// <summary>
		/// Retitles the drop node from its drop, then makes its Templates and Scripts groups mirror
		/// drpItem.Templates and drpItem.Scripts by position, creating a missing group and trimming
		/// extras from the end. Returns false when the node maps to no drop, which
		/// CheckBlogDropsNode answers by removing the node.
		/// </summary>
		public bool CheckBlogDropNode(TreeNode dropNode)
		{
			bool bTemplatesUpdated=false;
			bool bScriptsUpdated=false;

			Drop drpItem=DropFromNode(dropNode);
			if (drpItem==null) return false;

			dropNode.Text=drpItem.Name;
			// This runs on every check of the drop node, so the handler is taken off before it is
			// added, and each drop holds it once.
			drpItem.SettingChanged-=new Galvirel.Applications.StringModifiedEventHandler(Drop_SettingChanged);
			drpItem.SettingChanged+=new Galvirel.Applications.StringModifiedEventHandler(Drop_SettingChanged);

			TreeNode tmplsNode=null;
			for (int i=0; i<dropNode.Nodes.Count;i++)
			{
				TreeNode tNode=dropNode.Nodes[i];
				if (tNode.Tag.ToString().Length>=11 && 
					tNode.Tag.ToString().Substring(tNode.Tag.ToString().Length-11)=="__TEMPLATES")
				{
					tmplsNode=tNode;
					break;
				}
			}
			
			if (tmplsNode==null)
			{
				tmplsNode=CreateDropTemplatesNode(drpItem);
				dropNode.Nodes.Add(tmplsNode);
			}

			//check that it has a child for each template
			for (int i=0; i<drpItem.Templates.Count; i++)
			{
				Template tmpl=drpItem.Templates[i];
				if (tmplsNode.Nodes.Count<=i)
				{
					tmplsNode.Nodes.Insert(i, CreateDropTemplateNode(tmpl));
				}

				// Template nodes are matched by Id; a node with another tag stays and is pushed
				// down, to be trimmed by the loop below.
				if (tmplsNode.Nodes[i].Tag.ToString()!=tmpl.Id + "__TEMPLATE") 
				{
					TreeNode newNode=CreateDropTemplateNode(tmpl);
					tmplsNode.Nodes.Insert(i, newNode);
				}
			}

			while (tmplsNode.Nodes.Count>drpItem.Templates.Count)
			{
				tmplsNode.Nodes.RemoveAt(tmplsNode.Nodes.Count-1);
			}

			//Script Stuff

			TreeNode scriptsNode=null;
			for (int i=0; i<dropNode.Nodes.Count;i++)
			{
				TreeNode tNode=dropNode.Nodes[i];
				if (tNode.Tag.ToString().Length>=9 && 
					tNode.Tag.ToString().Substring(tNode.Tag.ToString().Length-9)=="__SCRIPTS")
				{
					scriptsNode=tNode;
					break;
				}
			}				
			
			// A missing Scripts group is appended after Templates, the reverse of CreateDropNode's
			// order; groups are found by tag, not position, so lookups are unaffected.
			if (scriptsNode==null)
			{
				scriptsNode=CreateDropScriptsNode(drpItem);
				dropNode.Nodes.Add(scriptsNode);
			}

			//check that it has a child for each script
			for (int i=0; i<drpItem.Scripts.Count; i++)
			{
				Script scr=drpItem.Scripts[i];
				if (scriptsNode.Nodes.Count<=i)
				{
					scriptsNode.Nodes.Insert(i, CreateScriptNode(scr));
				}
				
				if (scriptsNode.Nodes[i].Tag.ToString()!=scr.Id + "__SCRIPT") 
				{						
					TreeNode newNode=CreateScriptNode(scr);
					scriptsNode.Nodes.Insert(i, newNode);
				}
			}

			while (scriptsNode.Nodes.Count>drpItem.Scripts.Count)
			{
				scriptsNode.Nodes.RemoveAt(scriptsNode.Nodes.Count-1);
			}

			if (bTemplatesUpdated==true)
			{
				tmplsNode.EnsureVisible();
				tmplsNode.Expand();
			}

			if (bScriptsUpdated==true)
			{	
				scriptsNode.EnsureVisible();
				scriptsNode.Expand();
			}
			return true;
		}
		
		/// <summary>
		/// Builds a full blog branch: the root tagged Id + "__BLOG", Articles and Deleted Articles
		/// children, and a Drops group filled through CreateDropsNode. The root is bold only when
		/// the blog is already primary, matching what UpdateTree enforces later.
		/// </summary>
		TreeNode CreateBlogNode(Blog blog)
		{
			TreeNode blogNode=new TreeNode(blog.Name, MainForm.ICON_BLOG_CLOSED, MainForm.ICON_BLOG_OPEN);

			if (blog==LoadedBlogs.PrimaryBlog)
			{
				blogNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			}
			else
			{
				blogNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			}

			blogNode.Tag=blog.Id + "__BLOG";

			// Replaces the plain name given to the constructor with the name plus file suffix when
			// the source file exists.
			ResetBlogNodeText (blogNode, blog, blog.Name);

			TreeNode articlesNode=new TreeNode("Articles", 26, 26);
			articlesNode.Tag=blog.Id + "__ARTICLES";
			articlesNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			blogNode.Nodes.Add(articlesNode);

			TreeNode delArticlesNode=new TreeNode("Deleted Articles", 63, 63);
			delArticlesNode.Tag=blog.Id + "__DELETEDARTICLES";
			delArticlesNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			blogNode.Nodes.Add(delArticlesNode);

			blogNode.Nodes.Add(CreateDropsNode(blog));

			return blogNode;
		}

		/// <summary>
		/// Selects the root whose tag matches the blog's Id; if none matches, the selection is left
		/// unchanged.
		/// </summary>
		public void SelectBlogNode(Blog blog)
		{
			for (int i=0; i<Nodes.Count; i++)
			{
				if (Nodes[i].Tag.ToString() == blog.Id + "__BLOG")
				{
					SelectedNode = Nodes[i];
					return;
				}
			}
		}

		/// <summary>
		/// Appends the file name part of SourceFile, taken after the last backslash, when the file
		/// exists on disk. For example, name "Notes" with source "data\notes.xml" gives "Notes
		/// [notes.xml]"; a path without a backslash gives LastIndexOf -1, so the whole path is
		/// shown.
		/// </summary>
		void ResetBlogNodeText (TreeNode node, Blog blog, string blogName)
		{
			if (blog.SourceFile!="" && System.IO.File.Exists(blog.SourceFile)==true)
			{
				node.Text=blogName + " [" + blog.SourceFile.Substring(blog.SourceFile.LastIndexOf("\\")+1) + "]";
			}
			else
			{
				node.Text=blogName;
			}
		}

		/// <summary>
		/// Finds the root by tag and retitles it, ignoring a blog that has no root; the name is
		/// passed separately so a rename event's new value can be shown.
		/// </summary>
		public void ResetBlogNodeText (Blog blog, string blogName)
		{
			bool bFound=false;
			int i;
			for (i=0; i<Nodes.Count; i++)
			{
				if (Nodes[i].Tag.ToString()==blog.Id + "__BLOG")
				{
					bFound=true;
					break;
				}
			}

			//If it couldn't find the blog, then exit
			if (bFound==false) return;

			TreeNode blogNode=Nodes[i];
			ResetBlogNodeText(blogNode, blog, blogName);
		}

		/// <summary>
		/// Only "Name" changes are handled: the root is retitled and BlogNameChanged is raised with
		/// the blog, the setting name and the new value; other settings are ignored.
		/// </summary>
		private void Blog_SettingChanged(object sender, Galvirel.Applications.StringModifiedEventArgs e)
		{
			switch (e.Name)
			{
				case "Name":
					ResetBlogNodeText((Blog)sender, e.NewValue);
					if (this.BlogNameChangedEventHandler!=null)
					{
						BlogNameChangedEventHandler.Invoke(this, new BasicBlogEventArgs((Blog)sender, "Name", e.NewValue));
					}
					break;
			}
		}

		/// <summary>
		/// Builds the Drops group with one fully built drop node per drop, in list order, and hooks
		/// the drop list so list changes rerun UpdateTree.
		/// </summary>
		TreeNode CreateDropsNode (Blog blog)
		{
			TreeNode dropsNode=new TreeNode("Drops", 39, 39);
			dropsNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			dropsNode.Tag = blog.Id + "__DROPS";
			
			for (int i=0; i<blog.Drops.Count; i++)
			{
				TreeNode dropNode=CreateDropNode(blog.Drops[i]);
				dropsNode.Nodes.Add(dropNode);
			}

			// This runs for every new blog node and every recreated drops group, so the handler is
			// taken off before it is added, and the drop list holds it once.
			blog.Drops.DropListChanged-=new EventHandler(Drops_DropListChanged);
			blog.Drops.DropListChanged+=new EventHandler(Drops_DropListChanged);
			

			return dropsNode;
		}

		/// <summary>
		/// Each drop type's Icon16 is added to the tree's ImageList once and its index cached in
		/// TypedIcons16. For example, if the list holds 64 images, the first drop of a new type
		/// adds its icon at index 64, and later drops of that type reuse 64 without adding again.
		/// </summary>
		TreeNode CreateDropNode(Drop drop)
		{
			int iconIndex=-1;
			// Hashtable's indexer yields null for a missing key, which marks a type not seen yet.
			if (TypedIcons16[drop.GetType()]==null)
			{
				lock(ImageList) 
				{
					ImageList.Images.Add(drop.Icon16);
					iconIndex=ImageList.Images.Count-1;
				}
				TypedIcons16.Add(drop.GetType(), iconIndex);
			}
			else
			{
				iconIndex=(int)TypedIcons16[drop.GetType()];
			}
			TreeNode node=new TreeNode(drop.Name, iconIndex, iconIndex);

			node.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			node.Tag = drop.Id + "__DROP";
			
			// A new drop node holds a Scripts group followed by a Templates group.
			node.Nodes.Add(CreateDropScriptsNode(drop));
			node.Nodes.Add(CreateDropTemplatesNode(drop));
			
			return node;
		}

		TreeNode CreateDropScriptsNode (Drop drop)
		{
			TreeNode scriptsNode=new TreeNode("Scripts", 56, 56);
			scriptsNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			scriptsNode.Tag = drop.Id + "__SCRIPTS";
			
			for (int i=0; i<drop.Scripts.Count; i++)
			{
				Script scr=drop.Scripts[i];
				TreeNode scrNode=CreateScriptNode(scr);
				scriptsNode.Nodes.Add(scrNode);
			}

			return scriptsNode;
		}

		TreeNode CreateScriptNode(Script scr)
		{
			// Script nodes show the script's Id as their text; template nodes do the same.
			TreeNode scriptNode=new TreeNode(scr.Id, 15, 15);
			scriptNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			scriptNode.Tag = scr.Id + "__SCRIPT";

			return scriptNode;
		}


		TreeNode CreateDropTemplatesNode (Drop drop)
		{
			TreeNode templatesNode=new TreeNode("Templates", 55, 55);
			templatesNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			templatesNode.Tag = drop.Id + "__TEMPLATES";
			
			for (int i=0; i<drop.Templates.Count; i++)
			{
				Template tmpl=drop.Templates[i];
				TreeNode tmplNode=CreateDropTemplateNode(tmpl);
				templatesNode.Nodes.Add(tmplNode);
			}

			return templatesNode;
		}

		TreeNode CreateDropTemplateNode(Template tmpl)
		{
			TreeNode templateNode=new TreeNode(tmpl.Id, 60, 60);
			templateNode.NodeFont=new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
			templateNode.Tag=tmpl.Id + "__TEMPLATE";

			return templateNode;
		}

		/// <summary>
		/// Climbs from any node to its blog root and looks the blog up in LoadedBlogs by the tag
		/// minus its six-character suffix, so "abc__BLOG" gives key "abc". Climbing past the top
		/// makes node null and the next node.Parent throws into the catch, so a node outside any
		/// blog gives null; a failed lookup also gives null.
		/// </summary>
		public Blog BlogFromNode(TreeNode node)
		{
			if (IsBlogNode(node)==false)
			{
				try
				{
					for (int i=0; i<20;i++)
					{
						node=node.Parent;
						if (IsBlogNode(node)==true) break;
					}
				}
				catch
				{
					return null;
				}
			}
			// Reached only if twenty steps up found no blog root; a message is shown and an
			// exception goes to the caller.
			if (IsBlogNode(node)==false)
			{
				System.Windows.Forms.MessageBox.Show("Ouch. BlogTreeBlog failed.", "Error");
				throw new Exception("Node isn't a blog tree blog, couldn't nav up enough.");
			}

			string totest=((TreeNode)node).Tag.ToString();
			try
			{
				return LoadedBlogs[totest.Substring(0, totest.Length-6)];
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Brings the node to its drop node: template and script leaves climb two levels, Templates
		/// and Scripts groups one. The drop is then looked up in its blog's Drops by the tag minus
		/// "__DROP"; any other node, or any exception on the way, gives null.
		/// </summary>
		public Drop DropFromNode(TreeNode dropNode)
		{
			try
			{
				if (IsDropTemplateNode(dropNode) || IsDropScriptNode(dropNode)) dropNode=dropNode.Parent.Parent;
				if (IsDropTemplatesNode(dropNode) || IsScriptsNode(dropNode)) dropNode=dropNode.Parent;
				
				if (IsDropNode(dropNode))
				{
					Blog bo=BlogFromNode(dropNode);

					return bo.Drops[dropNode.Tag.ToString().Substring(0, dropNode.Tag.ToString().Length-6)];
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		/// <summary>
		/// Accepts a template leaf or a Templates group and returns the owning drop's whole
		/// template list; other nodes give null.
		/// </summary>
		public DropTemplateList TemplatesFromNode(TreeNode tmplNode)
		{
			try
			{
				if (IsDropTemplateNode(tmplNode)) tmplNode=tmplNode.Parent;

				if (IsDropTemplatesNode(tmplNode))
				{
					Drop dpitem=DropFromNode(tmplNode);

					return dpitem.Templates;
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		/// <summary>
		/// Only template leaves qualify; the tag minus its ten-character "__TEMPLATE" suffix is the
		/// key into the drop's Templates.
		/// </summary>
		public Template TemplateFromNode(TreeNode tmplNode)
		{
			try
			{
				if (IsDropTemplateNode(tmplNode))
				{
					Drop dpitem=DropFromNode(tmplNode);
					string tmplName=tmplNode.Tag.ToString();
					tmplName=tmplName.Substring(0, tmplName.Length-10);
					
					return dpitem.Templates[tmplName];
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		/// <summary>
		/// Accepts a script leaf or a Scripts group and returns the owning drop's script list, or
		/// null.
		/// </summary>
		public DropScriptList DropScriptsFromNode(TreeNode scrNode)
		{
			try
			{
				if (IsDropScriptNode(scrNode)) scrNode=scrNode.Parent;

				if (IsScriptsNode(scrNode))
				{
					Drop dpitem=DropFromNode(scrNode);

					return dpitem.Scripts;
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		/// <summary>
		/// Strips the eight-character "__SCRIPT" suffix and uses the rest as the key into the
		/// drop's Scripts.
		/// </summary>
		public Script ScriptFromNode(TreeNode scrNode)
		{
			try
			{
				if (IsDropScriptNode(scrNode))
				{
					Drop dpitem=DropFromNode(scrNode);
					string scrName=scrNode.Tag.ToString();
					scrName=scrName.Substring(0, scrName.Length-8);
					
					return dpitem.Scripts[scrName];
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		private void Drops_DropListChanged(object sender, EventArgs e)
		{
			UpdateTree();
		}

		/// <summary>
		/// Only "dropName" changes are handled, retitling the drop node in place without a full
		/// UpdateTree.
		/// </summary>
		private void Drop_SettingChanged(object sender, Galvirel.Applications.StringModifiedEventArgs e)
		{
			Drop modifiedDrop=(Drop)sender;
			switch (e.Name)
			{
				case "dropName":
					TreeNode t=FindDropNode(modifiedDrop);
					if (t!=null)
					{
						t.Text=e.NewValue;
					}
					break;
			}
		}

		/// <summary>
		/// Walks root, then Drops group, then drop child, each matched by exact tag built from the
		/// owner blog's Id or the drop's Id; returns null when no drop child matches.
		/// </summary>
		public TreeNode FindDropNode (Drop drop)
		{
			TreeNode BlogNode=null;

			for (int i=0; i<Nodes.Count; i++)
			{
				if (Nodes[i].Tag.ToString()==drop.OwnerBlog.Id + "__BLOG")
				{
					BlogNode=Nodes[i];
					break;
				}
			}

			for (int i=0; i<BlogNode.Nodes.Count; i++)
			{
				if (BlogNode.Nodes[i].Tag.ToString()==drop.OwnerBlog.Id + "__DROPS")
				{
					BlogNode=BlogNode.Nodes[i];
				}
			}

			for (int i=0; i<BlogNode.Nodes.Count;i++)
			{
				if (BlogNode.Nodes[i].Tag.ToString()==drop.Id + "__DROP")
				{
					return BlogNode.Nodes[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Backing delegate for TreeUpdated, invoked near the end of UpdateTree.
		/// </summary>
		private event System.EventHandler TreeUpdatedEvent;
		public event EventHandler TreeUpdated
		{
			add { TreeUpdatedEvent += value; }
			remove { TreeUpdatedEvent -= value; }
		}

		/// <summary>
		/// Maps a drop's runtime Type to the ImageList index of its Icon16 image; filled only by
		/// CreateDropNode.
		/// </summary>
		Hashtable TypedIcons16=new System.Collections.Hashtable();
			
		/// <summary>
		/// Backing delegate for BlogNameChanged, raised from Blog_SettingChanged.
		/// </summary>
		private event BasicBlogEventHandler BlogNameChangedEventHandler;
		public event BasicBlogEventHandler BlogNameChanged
		{
			add { BlogNameChangedEventHandler += value; }
			remove { BlogNameChangedEventHandler -= value; }
		}

		/// <summary>
		/// Reruns UpdateTree, which moves the bold font to the new primary blog's root.
		/// </summary>
		private void LoadedBlogs_PrimaryBlogChanged(object sender, EventArgs e)
		{
			UpdateTree();
		}
		#endregion

	}
}
