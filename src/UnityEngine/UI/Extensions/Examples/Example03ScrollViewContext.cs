/*
 * Cell state shared across the view: a pressed-cell callback and the selected cell index.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example03ScrollViewContext
	{
		public System.Action<Example03ScrollViewCell> OnPressedCell;
		public int SelectedIndex;
	}
}
