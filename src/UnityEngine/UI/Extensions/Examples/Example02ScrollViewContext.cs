/*
 * Cell state shared across the view: a pressed-cell callback and the selected cell index.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02ScrollViewContext
	{
		public System.Action<Example02ScrollViewCell> OnPressedCell;
		public int SelectedIndex;
	}
}
