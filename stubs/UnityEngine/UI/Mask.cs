// Stand-in for Unity's UnityEngine.UI.Mask: a marker; clipping is drawing, which is not rebuilt.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Mask : UIBehaviour { }
}
