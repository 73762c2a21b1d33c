// Stand-in for the CAD platform's cloud-collaboration utilities: a usage waypoint.
namespace CollaborationUtils
{
    public class AdpWaypoint
    {
        public string Name { get; set; }
    }
}
