/*
 * Holds the text message for one cell of the example scroll view.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example03CellDto
    {
        public string Message;
    }
}
