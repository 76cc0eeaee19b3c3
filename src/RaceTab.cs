/*
 * Holds one tab of a RaceTabControl: whether it carries a panel page or a context menu, plus its
 * text and display flags. Setting Text, Selected, Visible or HasCloseButton stores the value and
 * calls Parent.UpdateTabs, so Parent must be non-null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Umashi
{
	public class RaceTab
	{
		public RaceTabControl Parent;
		public enum TabType { Panel, Menu }
		public TabType Type;
		public Panel Page;
		public ContextMenuStrip Menu;
		public object Tag;
		public string Name;

		private string _Text;
		public string Text { get { return _Text; } set { _Text = value; Update(); } }
		private bool _Selected;
		public bool Selected { get { return _Selected; } set { _Selected = value; Update(); } }
		private bool _Visible;
		public bool Visible { get { return _Visible; } set { _Visible = value; Update(); } }
		private bool _HasCloseButton;
		public bool HasCloseButton { get { return _HasCloseButton; } set { _HasCloseButton = value; Update(); } }

		/// <summary>
		/// Plain fields: writing Bounds or OutOfBounds does not trigger UpdateTabs.
		/// </summary>
		public Rectangle Bounds;
		public bool OutOfBounds;

		public RaceTab(RaceTabControl _Parent)
		{
			Parent = _Parent;
		}
		public void Update()
		{
			Parent.UpdateTabs();
		}
	}
}
