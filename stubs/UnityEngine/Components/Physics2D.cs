// Stand-in for Unity's UnityEngine.Rigidbody2D and Collider2D: present as Inspector fields and message parameters; no physics runs.
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component { }

	public class Collider2D : Behaviour { }
}
