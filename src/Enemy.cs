using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Sampling density used with ed.speed. A segment of length dist gets dt = speed / (dist *
    /// FPS), which is dist * FPS / speed points, and Update advances about deltaTime * FPS points
    /// per frame. For example, speed 20 and dist 100 give 1500 points; at 60 frames per second the
    /// step is 5 points, so the segment takes 300 frames, or 5 s, which is 100 / 20.
    /// </summary>
    private const int FPS = 300;

    public int enemyID;
    public EnemyData ed;
    /// <summary>
    /// Angle in radians of the spawn direction around the origin, used with Cos and Sin in the XZ
    /// plane. The dir fields below multiply angles, so their sign picks which way each turn goes.
    /// </summary>
    [HideInInspector]
    public float initAngle;
    [HideInInspector]
    public float spawnRadius;
    [HideInInspector]
    public float dirCut;
    [HideInInspector]
    public float dirLeave;
    [HideInInspector]
    public float dirReturn;
    /// <summary>
    /// Starts at ed.life * bloodFactor; the life bar in Update divides by the same product, giving
    /// a fill fraction from 0 to 1.
    /// </summary>
    public float enemyLife;

    public RadarStatus radarStatus;
    public GameObject bulletPrefab;
    public GameObject explosionPrefab;
    public GameObject smokePrefab;
    public GameObject pointPrefab;
    public GameObject bloodPrefab;

    /// <summary>
    /// These objects are created unparented, so destroyEnemy has to destroy them explicitly.
    /// </summary>
    public GameObject enemyPoint;
    public GameObject enemyBlood;

    private Transform m_transform;
    private Transform playerTrans;

    /// <summary>
    /// Counts down to zero between shots. It starts at 0, so the enemy can fire on its first
    /// running frame.
    /// </summary>
    private float m_shootTimer;

    private bool enemyDestroyed;

    /// <summary>
    /// Approach samples from the spawn point; they are played once, in order.
    /// </summary>
    private ArrayList cutInPoints = new ArrayList();
    private Transform enemyBloodFg;
    private Vector3 enemyBloodInitScale;

    /// <summary>
    /// Hysteresis flag for the pass sound: it is set inside 20 units and cleared beyond 30.
    /// </summary>
    private bool isPassing;

    private float flyRadius;

    private int cutInID;
    private int keySegments;
    /// <summary>
    /// Control points of a closed loop; segment i runs from keyPoints[i] to keyPoints[i + 1], with
    /// indices taken modulo keySegments.
    /// </summary>
    private Vector3[] keyPoints;
    /// <summary>
    /// Looping path samples; reaching the end wraps back to index 0.
    /// </summary>
    private ArrayList detailPoints = new ArrayList();
    private float dist;
    private float dt;
    /// <summary>
    /// Index into detailPoints. A V enemy starts here at the first sample of segment 1, which is
    /// keyPoints[1], where its cut-in curve ends.
    /// </summary>
    private int detailID;

    /// <summary>
    /// Heading and bank angle from the previous fly call; they are kept so that banking changes
    /// smoothly.
    /// </summary>
    private Vector3 oldDir = Vector3.forward;
    private float oldAngle;

    private bool isRock;
    private RockStatus rockStatus;
    private float rockDt;
    private float upwardsDt;
    private float rockRange;

    /// <summary>
    /// Running count of V samples, read after segments 0, 2 and 3 to mark the rock windows.
    /// </summary>
    private int pathID;

    /// <summary>
    /// Inclusive detailID ranges during which a V enemy rocks and shows red. rockBegin0 stays 0, so
    /// one window is segment 0 (passTarget to keyPoints[1]) and the other is segment 3
    /// (keyPoints[3] to keyPoints[4]).
    /// </summary>
    private int rockBegin0;
    private int rockEnd1;
    private int rockBegin3;
    private int rockEnd4;

    // Use this for initialization
    private void Start()
    {
        m_transform = transform;
        playerTrans = GameManager.Instance.playerReal;

        enemyPoint = (GameObject)Instantiate(pointPrefab, Vector3.zero, Quaternion.identity);
        enemyBlood = (GameObject)Instantiate(bloodPrefab, m_transform.position, Quaternion.identity);
        enemyBloodInitScale = enemyBlood.transform.localScale;
        enemyBloodFg = enemyBlood.transform.Find("EnemyBloodFg");
        // The bar is created for every enemy and only hidden for group ID 5, so Update can still
        // read and scale enemyBloodFg.
        enemyBlood.SetActive(PSConstant.allLevelsGID[GameManager.curLevelID] != 5);
        enemyLife = ed.life * GameManager.Instance.levelInfo.bloodFactor;

        // init flyRadius
        float radarRadius = GameObject.Find("EnemySpawn").GetComponent<EnemySpawn>().RadarRadius;
        // The clamp keeps flyRadius / spawnRadius within 0.05 to 0.95, so Acos below stays defined
        // and passTarget lies between the player and the spawn. For example, a radar radius of 100
        // with a range of 0.6 to 0.8 gives 60 to 80; with spawnRadius 70 the result is limited to
        // the range 3.5 to 66.5.
        flyRadius = radarRadius * Random.Range(ed.minRadius, ed.maxRadius);
        flyRadius = Mathf.Clamp(flyRadius, spawnRadius * 0.05f, spawnRadius * 0.95f);

        // init rockStatus
        isRock = ed.rockRate > Random.value;

        if (ed.pathType == PathType.O)
        {
            bool isClose = true;
            Vector3 spawnPos = m_transform.position;
            // With the spawn at distance spawnRadius along initAngle, this is the central angle of
            // a tangent point on the fly circle, so the straight approach meets the circle
            // tangentially. For example, flyRadius 50 and spawnRadius 100 give acos(0.5), which is
            // 60°.
            float offsetAngle = Mathf.Acos(flyRadius / spawnRadius);
            // The sign of dirCut selects which of the two tangent points is used; the loop below
            // then steps in the same direction, so the enemy arrives already heading along the
            // circle.
            float beginAngle = initAngle + offsetAngle * dirCut;
            float cutX = flyRadius * Mathf.Cos(beginAngle);
            float cutZ = flyRadius * Mathf.Sin(beginAngle);
            Vector3 cutInPos = new Vector3(cutX, spawnPos.y, cutZ);

            // cutIn first part
            dist = Vector3.Distance(spawnPos, cutInPos);
            dt = ed.speed / (dist * FPS);
            // t stops short of 1, so cutInPos itself is left for detailPoints[0].
            for (float t = 0; t < 1.0f; t += dt)
            {
                Vector3 pos = Vector3.Lerp(spawnPos, cutInPos, t);
                cutInPoints.Add(pos);
            }

            // cutIn second part
            keySegments = 5;
            keyPoints = new Vector3[keySegments];
            keyPoints[0] = cutInPos;

            for (int i = 1; i <= keySegments - 1; i++)
            {
                // The five key points are spaced 72° apart, starting at the cut-in point.
                float angle = beginAngle + 2 * Mathf.PI / keySegments * i * dirCut;
                float x = flyRadius * Mathf.Cos(angle);
                float z = flyRadius * Mathf.Sin(angle);
                keyPoints[i] = new Vector3(x, cutInPos.y, z);

                if (!isClose)
                {
                    keyPoints[i] += new Vector3(Random.Range(-30f, 30f), Random.Range(0f, 30f), Random.Range(-30f, 30f));
                }
            }

            for (int i = 0; i <= keySegments - 1; i++)
            {
                // Neighbouring points p0 and p3 are taken with wraparound, so the closed loop has
                // no seam.
                Vector3 p0 = keyPoints[(i + keySegments - 1) % keySegments];
                Vector3 p1 = keyPoints[(i + keySegments) % keySegments];
                Vector3 p2 = keyPoints[(i + keySegments + 1) % keySegments];
                Vector3 p3 = keyPoints[(i + keySegments + 2) % keySegments];

                // Arc length of one fifth of the circle; flyRadius 50 gives about 62.8.
                dist = 2 * Mathf.PI * flyRadius / keySegments;
                dt = ed.speed / (dist * FPS);
                for (float t = 0; t < 1.0f; t += dt)
                {
                    Vector3 pos;
                    
                    if (isClose)
                    {
                        // Slerp rotates between the two position vectors about the origin, which
                        // traces the arc. Resetting y keeps the altitude flat, since the vectors
                        // also carry a y component.
                        pos = Vector3.Slerp(p1, p2, t);
                        pos.y = cutInPos.y;
                    }
                    else
                    {
                        pos = cubicInterpolate(p0, p1, p2, p3, t);
                    }
                    detailPoints.Add(pos);
                }
            }
        }
        else if (ed.pathType == PathType.V)
        {
            float leaveAngle = Random.Range(ed.minLeaveAngle, ed.maxLeaveAngle) * Mathf.Deg2Rad;
            float returnAngle = Random.Range(ed.minReturnAngle, ed.maxReturnAngle) * Mathf.Deg2Rad;

            Vector3 spawnPos = m_transform.position;
            // The point on the line from the player toward the spawn, scaled by flyRadius /
            // spawnRadius; a ratio of 0.5 puts it halfway.
            Vector3 passTarget = playerTrans.position + (spawnPos - playerTrans.position) * (flyRadius / spawnRadius);

            //init keyPoints
            keySegments = 6;
            keyPoints = new Vector3[keySegments];
            keyPoints[0] = passTarget;
            // keyPoints[1] and keyPoints[4] sit above the origin, so the loop runs passTarget →
            // center → leave end → return end → center → end → passTarget.
            keyPoints[1] = new Vector3(0, Random.Range(10f, 15f), 0);

            float leaveEndAngle = initAngle + leaveAngle * dirLeave;
            keyPoints[2] = new Vector3(flyRadius * Mathf.Cos(leaveEndAngle), passTarget.y, flyRadius * Mathf.Sin(leaveEndAngle)) + offsetPathV();
            
            float returnEndAngle = leaveEndAngle + returnAngle * dirReturn;
            keyPoints[3] = new Vector3(flyRadius * Mathf.Cos(returnEndAngle), passTarget.y, flyRadius * Mathf.Sin(returnEndAngle)) + offsetPathV();
            
            keyPoints[4] = new Vector3(0, Random.Range(10f, 15f), 0);
            // This equals initAngle + returnAngle * dirReturn, so the last key point is offset
            // from the spawn direction by the return angle alone.
            float endAngle = returnEndAngle - leaveAngle * dirLeave;
            keyPoints[5] = new Vector3(flyRadius * Mathf.Cos(endAngle), passTarget.y, flyRadius * Mathf.Sin(endAngle)) + offsetPathV();

            for (int i = 0; i <= keySegments - 1; i++)
            {
                Vector3 p0 = keyPoints[(i + keySegments - 1) % keySegments];
                Vector3 p1 = keyPoints[(i + keySegments) % keySegments];
                Vector3 p2 = keyPoints[(i + keySegments + 1) % keySegments];
                Vector3 p3 = keyPoints[(i + keySegments + 2) % keySegments];

                // Each curve is longer than its chord, so the chord is stretched by 10% to
                // estimate the sample count.
                dist = Vector3.Distance(p1, p2) * 1.1f;
                dt = ed.speed / (dist * FPS);
                for (float t = 0; t < 1.0f; t += dt)
                {
                    Vector3 pos = cubicInterpolate(p0, p1, p2, p3, t);
                    detailPoints.Add(pos);
                    pathID++;
                }

                // pathID now counts every sample of segments 0 to i, which is the index of the
                // first sample of segment i + 1.
                if (i == 0) detailID = rockEnd1 = pathID;
                if (i == 2) rockBegin3 = pathID;
                if (i == 3) rockEnd4 = pathID;
            }

            // cutIn part
            dist = spawnRadius;
            dt = ed.speed / (dist * FPS);
            for (float t = 0; t < 1.0f; t += dt)
            {
                // endPos does not change between iterations; it only shapes the curve as the p0
                // control point.
                Vector3 endPos = new Vector3(spawnRadius * Mathf.Cos(endAngle), passTarget.y, spawnRadius * Mathf.Sin(endAngle));
                // cubicInterpolate returns v1 at t = 0 and v2 at t = 1, so this approach runs from
                // spawnPos to keyPoints[1], exactly where detailID starts.
                Vector3 pos = cubicInterpolate(endPos, spawnPos, keyPoints[1], keyPoints[2], t);
                cutInPoints.Add(pos);
            }
        }
        else if (ed.pathType == PathType.I)
        {
            Vector3 spawnPos = m_transform.position;
            float offsetAngle = Mathf.Acos(flyRadius / spawnRadius);
            float beginAngle = initAngle + offsetAngle * dirCut;
            float cutX = flyRadius * Mathf.Cos(beginAngle);
            float cutZ = flyRadius * Mathf.Sin(beginAngle);
            Vector3 cutInPos = new Vector3(cutX, spawnPos.y, cutZ);

            dist = Vector3.Distance(spawnPos, cutInPos);
            dt = ed.speed / (dist * FPS);
            for (float t = 0; t < 1.0f; t += dt)
            {
                Vector3 pos = Vector3.Lerp(spawnPos, cutInPos, t);
                cutInPoints.Add(pos);
            }
        }
    }

    Vector3 offsetPathV()
    {
        return new Vector3(0, Random.Range(0f, 20f), 0);
    }

    /// <summary>
    /// The segment runs from v1 at t = 0 to v2 at t = 1, with v0 and v3 shaping the tangents. A 1D
    /// example with v = 0, 1, 2, 3 gives a = 2, b = −3, c = 2 and d = 1, and t = 0.5 yields 1.5,
    /// the linear midpoint.
    /// </summary>
    Vector3 cubicInterpolate(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, float t)
    {
        Vector3 a = v3 - v2 - (v0 - v1);
        Vector3 b = (v0 - v1) - a;
        Vector3 c = v2 - v0;
        Vector3 d = v1;
        return a * t * t * t + b * t * t + c * t + d;
    }

    // Update is called once per frame
    private void Update()
    {
        // After destruction the life bar and path no longer apply, and enemyBlood has been
        // destroyed.
        if (enemyDestroyed)
        {
            return;
        }

        bool isGuidePausedRunning = false;

        int step = GameManager.Instance.guideStep;
        bool isGuideStatus = (step == 200) || (step == 250) || (step == 300) || (step == 350)
                            || (step == 450) || (step == 500) || (step == 600) || (step == 750) || (step == 900);

        // When isGuide is set and guideStep is one of the listed values, the enemy moves and fires
        // even though gameStatus is not running, as long as it is not paused.
        if (GameManager.Instance.isGuide && GameManager.Instance.gameStatus != GameStatus.paused && isGuideStatus)
            isGuidePausedRunning = true;

        if (GameManager.Instance.gameStatus == GameStatus.running || isGuidePausedRunning)
        {
            // shoot
            if (m_shootTimer > 0)
            {
                m_shootTimer -= Time.deltaTime;
            }
            else if (ed.shootCD > 0)
            {
                // Aims at a random point within a box the size of the player's BoxCollider, offset
                // by its center, so shots spread over the target.
                Vector3 offset = playerTrans.GetComponent<BoxCollider>().center;
                Vector3 size = playerTrans.GetComponent<BoxCollider>().size;
                Vector3 target = playerTrans.position + offset + new Vector3(Random.Range(-size.x / 2f, size.x / 2f), Random.Range(-size.y / 2f, size.y / 2f), Random.Range(-size.z / 2f, size.z / 2f));

                Vector3 shootFrom = m_transform.position;
                // Non-I enemies fire from 5 units ahead along their heading.
                if (ed.pathType != PathType.I)
                    shootFrom = m_transform.position + m_transform.forward * 5f;

                Vector3 shootDir = target - shootFrom;
                // The enemy only fires inside a 35° cone ahead and within flyRadius *
                // ed.shootRange. The timer is reset only on a shot, so this test repeats every
                // frame until it passes.
                bool isShoot = Vector3.Angle(shootDir, m_transform.forward) <= 35.0f;
                bool isDist = shootDir.magnitude <= flyRadius * ed.shootRange;
                if (ed.pathType == PathType.I)
                {
                    isShoot = GameManager.Instance.gameStatus == GameStatus.running;
                    isDist = cutInID >= cutInPoints.Count - 1;
                }
                if (isShoot && isDist)
                {
                    m_shootTimer = ed.shootCD;

                    GameObject bullet = (GameObject)Instantiate(bulletPrefab, shootFrom, Quaternion.LookRotation(shootDir));
                    // A miss still spawns a bullet, but with power 0; ed.accuracy is the chance of
                    // a damaging shot.
                    bullet.GetComponent<EnemyBullet>().m_power = ed.accuracy > Random.value ? ed.attack : 0;

                    NGUITools.PlaySound(GameManager.Instance.enemyShoot);
                }
            }

            // A 60 FPS frame gives round(300 / 60), which is 5 samples. Above 600 FPS the result
            // rounds to 0 and is forced to 1, so the enemy then moves faster than ed.speed.
            int pointStep = Mathf.RoundToInt(Time.deltaTime * FPS);
            if (pointStep < 1)
            {
                pointStep = 1;
            }

            // The cut-in phase lasts until the second-to-last index; overshoot is clamped to the
            // last sample, which ends this phase on the next frame.
            if (cutInID <= cutInPoints.Count - 2)
            {
                Vector3 oldPos = (Vector3)cutInPoints[cutInID];
                cutInID += pointStep;
                if (cutInID >= cutInPoints.Count)
                {
                    cutInID = cutInPoints.Count - 1;
                }
                Vector3 pos = (Vector3)cutInPoints[cutInID];

                rockStatus = RockStatus.beginRock;
                radarStatus = ed.pathType == PathType.O ? RadarStatus.yellow : RadarStatus.red;
                fly(oldPos, pos);
            }
            else if (detailPoints.Count > 0)
            {
                Vector3 oldPos = (Vector3)detailPoints[detailID];
                detailID += pointStep;
                if (detailID >= detailPoints.Count)
                {
                    // Wrapping keeps the overshoot; for example, with 1000 samples, index 998 plus
                    // a step of 5 becomes 3.
                    detailID = detailID % detailPoints.Count;
                }
                Vector3 pos = (Vector3)detailPoints[detailID];

                if (ed.pathType == PathType.O)
                {
                    rockStatus = RockStatus.beginRock;
                    radarStatus = RadarStatus.yellow;
                }
                else if (detailID >= rockBegin0 && detailID <= rockEnd1)
                {
                    rockStatus = RockStatus.beginRock;
                    radarStatus = RadarStatus.red;
                }
                else if (detailID >= rockBegin3 && detailID <= rockEnd4)
                {
                    rockStatus = RockStatus.beginRock;
                    radarStatus = RadarStatus.red;
                }
                else
                {
                    rockStatus = RockStatus.endRock;
                    radarStatus = RadarStatus.yellow;
                }

                fly(oldPos, pos);
            }

            float passDistance = (playerTrans.position - m_transform.position).magnitude;
            // The pass sound plays once on coming within 20 units and can play again only after
            // the enemy has moved beyond 30.
            if (!isPassing && passDistance < 20)
            {
                isPassing = true;

                NGUITools.PlaySound(GameManager.Instance.enemyPass);
            }

            if (passDistance > 30)
            {
                isPassing = false;
            }
        }

        // Copying the camera's rotation makes the bar face the camera.
        enemyBlood.transform.eulerAngles = Camera.main.transform.eulerAngles;
        enemyBlood.transform.position = m_transform.position + new Vector3(0, 5, 0);
        // For CannonMask Sprite
        float scale = enemyLife / (ed.life * GameManager.Instance.levelInfo.bloodFactor);
        enemyBloodFg.localScale = new Vector3(scale, enemyBloodFg.localScale.y, enemyBloodFg.localScale.z);
        // For a bar one unit wide and centered at zero, this keeps the left edge at −0.5; for
        // example, scale 0.6 gives x = −0.2, spanning −0.5 to 0.1.
        enemyBloodFg.localPosition = new Vector3((scale - 1) / 2, enemyBloodFg.localPosition.y, enemyBloodFg.localPosition.z);

        float distance = (playerTrans.position - m_transform.position).magnitude;

        float maxDistance = 125f;
        // The bar scales linearly with distance: at 125 units it has its original scale, and at
        // 62.5 units half of it.
        float scale2 = distance / maxDistance;
        enemyBlood.transform.localScale = enemyBloodInitScale * scale2;
    }

    void fly(Vector3 oldPos, Vector3 newPos)
    {
        // The position is set from the path each call, so the sway Translate below never
        // accumulates across frames.
        m_transform.position = newPos;
        Vector3 forward = (newPos - oldPos).normalized;

        Vector3 diff = forward - oldDir;
        // Sideways change of heading per second, clamped to ±2; multiplied by 30° this gives a
        // bank of up to ±60°, and the Lerp eases toward it at deltaTime * 5 per frame.
        float rate = Mathf.Clamp(diff.x / Time.deltaTime, -2, 2);

        float angle = rate * 30 * Mathf.Deg2Rad;
        float up = Mathf.Lerp(oldAngle, angle, Time.deltaTime * 5);
        Vector3 m_up = new Vector3(Mathf.Sin(up), Mathf.Cos(up), 0);
        m_transform.rotation = Quaternion.LookRotation(forward, m_up);
        oldDir = forward;
        oldAngle = up;

        if (isRock)
        {
            // Sway ramps in or out over time2 seconds. rockDt is shared by both directions and
            // reset only once rockRange reaches its current target; Mathf.Lerp clamps t, so the
            // target is reached exactly after 3 s.
            float time2 = 3;
            float m_r = 0;

            if (ed.rockType == RockType.smallLR)
                m_r = 10;
            if (ed.rockType == RockType.bigLR)
                m_r = 12;
            if (ed.rockType == RockType.Circle)
                m_r = 8;

            if (rockStatus == RockStatus.beginRock)
            {
                rockDt += Time.deltaTime;
                if (Mathf.Approximately(rockRange, m_r))
                {
                    rockDt = 0;
                }
                else
                {
                    rockRange = Mathf.Lerp(0, m_r, rockDt / time2);
                }
            }
            else if (rockStatus == RockStatus.endRock)
            {
                rockDt += Time.deltaTime;
                if (Mathf.Approximately(rockRange, 0))
                {
                    rockDt = 0;
                }
                else
                {
                    rockRange = Mathf.Lerp(m_r, 0, rockDt / time2);
                }
            }

            if (ed.rockType == RockType.smallLR || ed.rockType == RockType.bigLR)
            {
                // The side offset along local x is rockRange * cos(2 * time). The up vector then
                // points at a spot 14 or 8 units above the path point, rolling the body toward the
                // middle of the swing. For example, an offset of 10 under 14 rolls about 35.5°,
                // and 12 under 8 rolls about 56°.
                float sin1 = Time.time * 2;
                float sin2 = rockRange * Mathf.Cos(sin1);
                Vector3 m_target = m_transform.position + new Vector3(0, ed.rockType == RockType.smallLR ? 14 : 8, 0);
                m_transform.Translate(sin2, 0, 0);
                m_up = m_target - m_transform.position;
                m_transform.rotation = Quaternion.LookRotation(forward, m_up);
            }
            else if (ed.rockType == RockType.Circle)
            {
                // The enemy orbits its path point in the local XY plane at radius rockRange and
                // 1.5 rad/s, and up points back toward the circle center.
                float up1 = Time.time * 1.5f;
                float up2 = rockRange * Mathf.Cos(up1);
                float up3 = rockRange * Mathf.Sin(up1);
                Vector3 OriPos = m_transform.position;
                m_transform.Translate(up2, up3, 0);
                m_up = OriPos - m_transform.position;
                m_transform.rotation = Quaternion.LookRotation(forward, m_up);

                Vector3 startUp = m_up;
                // endUp is the center-pointing up raised along world y by m_r + 2. During endRock
                // the up vector blends toward it over time2 seconds as upwardsDt grows.
                Vector3 endUp = m_up + new Vector3(0, m_r + 2, 0);

                if (rockStatus == RockStatus.beginRock)
                {
                    upwardsDt += Time.deltaTime;
                    if (m_up == startUp)
                    {
                        upwardsDt = 0;
                    }
                    else
                    {
                        m_up = Vector3.Lerp(endUp, startUp, upwardsDt / time2);
                    }
                }
                else if (rockStatus == RockStatus.endRock)
                {
                    upwardsDt += Time.deltaTime;
                    if (m_up == endUp)
                    {
                        upwardsDt = 0;
                    }
                    else
                    {
                        m_up = Vector3.Lerp(startUp, endUp, upwardsDt / time2);
                    }
                }
                m_transform.rotation = Quaternion.LookRotation(forward, m_up);
            }
        }
    }

    // For CannonMask
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.CompareTo("PlayerBullet") == 0)
        {
            AutoDestroy de = other.GetComponent<AutoDestroy>();
            // A bullet already marked destroyed deals no damage.
            if (!de.destroyed)
            {
                PlayerBullet playerBullet = other.GetComponent<PlayerBullet>();
                enemyLife -= playerBullet.m_power;
                if (enemyLife <= 0)
                {
                    // Clamping to 0 keeps the life bar scale from going negative.
                    enemyLife = 0;
                    destroyEnemy(true);
                }
                // The bullet is spent whether or not the hit kills.
                de.destroyNow();
            }
        }
    }

    public void destroyEnemy(bool stats)
    {
        // Repeat calls do nothing, so a kill is counted and scored once.
        if (enemyDestroyed)
        {
            return;
        }

        // Passing false still plays the death effects but skips kill counts and score.
        if (stats)
        {
            GameManager.Instance.totalKilled++;
            // Total and TimeTotal levels count every kill; other levels count only kills whose
            // enemyGID matches the required target.
            if (GameManager.Instance.levelInfo.levelType == LevelType.Total
                || GameManager.Instance.levelInfo.levelType == LevelType.TimeTotal)
            {
                GameManager.Instance.curKilled += 1;
            }
            else if (ed.enemyGID == GameManager.Instance.levelInfo.needKillTarget.targetGID)
            {
                GameManager.Instance.curKilled += 1;
            }

            GameManager.Instance.score += ed.score;
        }

        Instantiate(explosionPrefab, m_transform.position, m_transform.rotation);

        float distance = (playerTrans.position - m_transform.position).magnitude;
        float radarRadius = GameObject.Find("EnemySpawn").GetComponent<EnemySpawn>().RadarRadius;
        // The volume is 1 at the player and falls to 0 at the radar edge.
        float volume = 1 - distance / radarRadius;
        if (ed.pathType == PathType.I)
        {
            NGUITools.PlaySound(GameManager.Instance.enemyExplode1, volume);

            gameObject.tag = "Untagged";
            // The wreck is left to physics instead of being destroyed here; the added AutoDestroy
            // is given liveTime 3.
            gameObject.AddComponent<AutoDestroy>();
            gameObject.GetComponent<AutoDestroy>().liveTime = 3;

            float force_x = Random.Range(6f, 8f) * (Random.value > 0.5f ? 1 : -1) * 1;
            float force_y = Random.Range(-2f, -4f) * 1;
            float force_z = Random.Range(4f, 6f) * (Random.value > 0.5f ? 1 : -1) * 1;

            float position_x = Random.Range(0.03f, 0.05f) * (Random.value > 0.5f ? 1 : -1) * 1;
            float position_y = Random.Range(0.03f, 0.05f) * (Random.value > 0.5f ? 1 : -1) * 1;
            float position_z = Random.Range(0.03f, 0.05f) * (Random.value > 0.5f ? 1 : -1) * 1;

            gameObject.GetComponent<Rigidbody>().useGravity = true;
            // The impulse is applied slightly off center, so the wreck also spins; its y force is
            // always downward.
            gameObject.rigidbody.AddForceAtPosition(
                new Vector3(force_x, force_y, force_z),
                m_transform.position + new Vector3(position_x, position_y, position_z),
                ForceMode.Impulse);

            GameObject smoke = (GameObject)Instantiate(smokePrefab, Vector3.zero, Quaternion.identity);
            smoke.transform.parent = m_transform;
            smoke.transform.localScale = Vector3.one;
            smoke.transform.localPosition = Vector3.zero;
        }
        else if (Random.value >= 0.5f)
        {
            NGUITools.PlaySound(GameManager.Instance.enemyExplode1, volume);

            gameObject.tag = "Untagged";
            gameObject.AddComponent<AutoDestroy>();
            gameObject.GetComponent<AutoDestroy>().liveTime = 5;

            float force_x = Random.Range(6f, 10f) * (Random.value > 0.5f ? 1 : -1) * 1;
            float force_y = Random.Range(4f, 8f) * (Random.value > 0.5f ? 1 : -1) * 1;
            float force_z = Random.Range(4f, 8f) * (Random.value > 0.5f ? 1 : -1) * 1;

            float position_x = Random.Range(0.02f, 0.05f) * (Random.value > 0.5f ? 1 : -1) * 1;
            float position_y = Random.Range(0.02f, 0.05f) * (Random.value > 0.5f ? 1 : -1) * 1;
            float position_z = Random.Range(0.02f, 0.05f) * (Random.value > 0.5f ? 1 : -1) * 1;

            gameObject.GetComponent<Rigidbody>().useGravity = true;
            gameObject.rigidbody.AddForceAtPosition(
                new Vector3(force_x, force_y, force_z),
                m_transform.position + new Vector3(position_x, position_y, position_z),
                ForceMode.Impulse);

            string partName = "LeftWing";
            // The integer Range excludes its maximum, giving 0, 1 or 2, so each part is equally
            // likely.
            int partIndex = Random.Range(0, 3);
            if (partIndex == 1)
            {
                partName = "RightWing";
            }
            else if (partIndex == 2)
            {
                partName = "Tail";
            }
            Transform piece = m_transform.Find(partName);
            // Unparenting lets the part fly separately with its own Rigidbody and AutoDestroy.
            piece.parent = null;

            piece.gameObject.AddComponent<AutoDestroy>();
            piece.GetComponent<AutoDestroy>().liveTime = 5;

            force_x = Random.Range(8f, 14f) * (Random.value > 0.5f ? 1 : -1) * 1;
            force_y = Random.Range(4f, 8f) * (Random.value > 0.5f ? 1 : -1) * 1;
            force_z = Random.Range(6f, 10f) * (Random.value > 0.5f ? 1 : -1) * 1;

            position_x = Random.Range(0.2f, 0.4f) * (Random.value > 0.5f ? 1 : -1) * 1;
            position_y = Random.Range(0.2f, 0.4f) * (Random.value > 0.5f ? 1 : -1) * 1;
            position_z = Random.Range(0.2f, 0.4f) * (Random.value > 0.5f ? 1 : -1) * 1;
            piece.gameObject.AddComponent<Rigidbody>();
            piece.rigidbody.AddForceAtPosition(
                new Vector3(force_x, force_y, force_z),
                piece.position + new Vector3(position_x, position_y, position_z),
                ForceMode.Impulse);

            // Smoke is parented at the enemy's origin, so it trails the falling wreck.
            GameObject smoke = (GameObject)Instantiate(smokePrefab, Vector3.zero, Quaternion.identity);
            smoke.transform.parent = m_transform;
            smoke.transform.localScale = Vector3.one;
            smoke.transform.localPosition = Vector3.zero;
        }
        else
        {
            NGUITools.PlaySound(GameManager.Instance.enemyExplode2, volume);

            // Destroy takes effect at the end of the frame, so m_transform.position is still
            // readable in the loop below.
            Destroy(gameObject);

            for (int i = 0; i < 10; i++)
            {
                // The random index 0 to 4 picks one of EnemyPiece0 to EnemyPiece4; each piece's
                // mass equals its random scale of 1 to 2.
                int pieceIndex = Random.Range(0, 5);
                GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/EnemyPiece" + pieceIndex), m_transform.position, Quaternion.identity);
                float m_scale = Random.Range(1.0f, 2.0f);
                go.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
                float m_quality = 1;
                go.rigidbody.mass = m_scale * m_quality;
                float force_x = Random.Range(-1f, 1f) * 16;
                float force_y = Random.Range(-1f, 1f) * 14;
                float force_z = Random.Range(-1f, 1f) * 10;

                float position_x = Random.Range(-1f, 1f);
                float position_y = Random.Range(-1f, 1f);
                float position_z = Random.Range(-1f, 1f);
                go.rigidbody.AddForceAtPosition(new Vector3(force_x, force_y, force_z), go.transform.position + new Vector3(position_x, position_y, position_z), ForceMode.Impulse);
            }
        }

        // The flag is set only after the effects, and it stops Update from here on.
        enemyDestroyed = true;
        Destroy(enemyPoint);
        Destroy(enemyBlood);
    }
}
