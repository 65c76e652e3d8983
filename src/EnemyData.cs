// -----------------------------------------------------------------------------
// EnemyData
// -----------------------------------------------------------------------------
public class EnemyData
{
    /// <summary>
    /// Fields are public, unchecked and zero until assigned.
    /// </summary>
    public int enemyGID;
    public float life;
    public float speed;
    public float attack;
    public float accuracy;
    public float shootRange;
    public float shootCD;
    public RockType rockType;
    public float rockRate;
    public int score;

    // pathfinding
    public PathType pathType;
    /// <summary>
    /// Each min/max pair is stored as given, and nothing here checks that a minimum is at or below
    /// its maximum.
    /// </summary>
    public float minRadius;
    public float maxRadius;
    public float minLeaveAngle;
    public float maxLeaveAngle;
    public float minReturnAngle;
    public float maxReturnAngle;        
}
