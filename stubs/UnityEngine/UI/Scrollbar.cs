// Stand-in for Unity's UnityEngine.UI.Scrollbar: a selectable the code only shows and hides; nothing is drawn.
namespace UnityEngine.UI
{
	public class Scrollbar : Selectable { }
}
