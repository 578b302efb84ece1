// Stand-in for the Unity engine: 2D physics components (state only, no simulation).
namespace UnityEngine {
public class Rigidbody2D : Component { public bool isKinematic; }
public class Collider2D : Behaviour { }
public class BoxCollider2D : Collider2D { }
public class CircleCollider2D : Collider2D { }
public class PolygonCollider2D : Collider2D { }
}
