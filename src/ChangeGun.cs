/*
 * Switches the player between the long and short turrets on click and keeps the left and right
 * radar sprites filled to match the active camera's view. Start caches the objects and turns two
 * fixed angles into radar fill fractions. OnClick flips playerCS.isCurLong and starts a Transition
 * with two callbacks: halfTransition swaps the turrets from the flipped flag, and endTransition
 * releases the isChangingGun lock.
 */
using UnityEngine;

// -----------------------------------------------------------------------------
// ChangeGun
// -----------------------------------------------------------------------------
public class ChangeGun : MonoBehaviour
{
    private const float LONG_FOV = 30.0f;    // LongCamera area fov
    private const float SHORT_FOV = 40.0f;   // ShortCamara area fov
    
    private UISprite coolGunIcon;
    private Transform turretLong, turretShort;
    private Transform barrelsLong, barrelsShort;
    private UISprite radarLeftSp, radarRightSp;
    private float longFill, shortFill;

	/// MonoBehaviour Functions -------------->>

    // Use this for initialization
	void Start ()
    {
        this.coolGunIcon = GameObject.Find("CoolGun").GetComponent<UISprite>();
        // Transform.Find searches only children but also finds inactive ones, so both turrets
        // resolve even while one is switched off. The barrel and camera lookups below search one
        // level under each turret.
        this.turretLong = GameManager.Instance.playerReal.Find("TurretLong");
        this.turretShort = GameManager.Instance.playerReal.Find("TurretShort");
        this.barrelsLong = this.turretLong.Find("BarrelsLong");
        this.barrelsShort = this.turretShort.Find("BarrelsShort");
        Camera longCamera = this.barrelsLong.Find("LongCamera").GetComponent<Camera>();
        Camera shortCamera = this.barrelsShort.Find("ShortCamera").GetComponent<Camera>();
        this.radarLeftSp = GameObject.Find("RadarFgLeft").GetComponent<UISprite>();
        this.radarRightSp = GameObject.Find("RadarFgRight").GetComponent<UISprite>();
        
        // 计算计算Left\Right雷达在Long\Short模式下填充率
        // 摄像机的垂直视角*aspect获取摄像机的水平视角是错误的，因为计算时俯视图是扭曲的
        // 摄像机的水平视角/2的正切值/aspect获取水平视角的正切值
        // 从而求出垂直视角
        float longFov = Mathf.Atan(longCamera.aspect * Mathf.Tan(ChangeGun.LONG_FOV * Mathf.Deg2Rad / 2.0f)) 
                        * Mathf.Rad2Deg * 2.0f;
        float shortFov = Mathf.Atan(shortCamera.aspect * Mathf.Tan(ChangeGun.SHORT_FOV * Mathf.Deg2Rad / 2.0f)) 
                        * Mathf.Rad2Deg * 2.0f;
        // For example, a 30 degree constant with aspect 1.5 gives atan(1.5 × tan 15°) ≈ 21.9° per
        // half, which is a 43.8° view, so longFill = 43.8 / 2 / 360 ≈ 0.061. Each radar sprite
        // covers half the view as a fraction of a full turn.
        this.longFill = longFov / 2.0f / 360.0f;
        this.shortFill = shortFov / 2.0f / 360.0f;
        
        this.radarLeftSp.fillAmount = this.radarRightSp.fillAmount = 
            GameManager.Instance.playerCS.isCurLong ? this.longFill : this.shortFill;
	}

    private void OnClick()
    {
        // Clicks count only while the game is running or at guide step 800. After that,
        // isChangingGun blocks any further switch until endTransition clears it.
        if (GameManager.Instance.gameStatus == GameStatus.running ||
            GameManager.Instance.guideStep == 800) {
            if (!GameManager.Instance.isChangingGun) {
                GameManager.Instance.isChangingGun = true;
                NGUITools.PlaySound(GameManager.Instance.changeGunSound);
                GameManager.Instance.guideChanged = true;
                // The flag flips before the transition starts, so halfTransition reads the new
                // mode rather than the old one.
                GameManager.Instance.playerCS.isCurLong = !GameManager.Instance.playerCS.isCurLong;
                GameObject.Find("TransitionSp").GetComponent<Transition>().run(halfTransition, 
                    endTransition, 0.7f);
            }
        }
    }
    
    /// Private Functions -------------->>
    
    private void halfTransition()
    {
        GameObject.Find("CoolFg").GetComponent<UISprite>().fillAmount = 0.0f;
        if (GameManager.Instance.playerCS.isCurLong) {
            this.coolGunIcon.spriteName = "frame_14_g2";
            this.radarLeftSp.fillAmount = this.radarRightSp.fillAmount = this.longFill;
            // GameObject.Find sees only active objects, so keep each barrel lookup after the
            // SetActive(true) that comes before it.
            this.turretLong.gameObject.SetActive(true);
            GameObject.Find("Barrel").GetComponent<PlayerShoot>().curCool = 0.0f;
            this.turretShort.gameObject.SetActive(false);
        }
        else {
            this.coolGunIcon.spriteName = "frame_14_g1";
            this.radarLeftSp.fillAmount = this.radarRightSp.fillAmount = this.shortFill;
            this.turretShort.gameObject.SetActive(true);
            GameObject.Find("BarrelL").GetComponent<PlayerShoot>().curCool = 0.0f;
            GameObject.Find("BarrelR").GetComponent<PlayerShoot>().curCool = 0.0f;
            this.turretLong.gameObject.SetActive(false);
        }
    }
    
    private void endTransition()
    {
        // This is the only place in this class that releases the lock, so OnClick stays blocked
        // until Transition calls it back.
        GameManager.Instance.isChangingGun = false;
    }
}
