// Stand-in for Unity's navigation (not Unity): no NavMesh; an enabled agent walks straight to its destination.
namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour
{
    public Vector3 destination;
    public float speed = 3.5f;
    public float remainingDistance => Vector3.Distance(transform.position, destination);

    void Update() => transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
}
