/*
 * Points NGUI reference atlases at real atlases chosen at startup. HD or SD is picked by
 * SHUtility.isHdSupported. The localized atlas is picked by system language: Chinese and Japanese
 * each get their own, and any other language gets English.
 */
using UnityEngine;

public class UIInit : MonoBehaviour {
    public UIAtlas lobbyRef;
    public UIAtlas UILocalRef;
    public UIAtlas shareRef;
    public UIAtlas shopRef;
    public UIAtlas socialRef;
    public UIAtlas weaponRef;

    void Awake () {
        // Done in Awake so the replacements are in place before Start runs on widgets that draw
        // from these atlases.
        LoadAtlas();
    }

    private void LoadAtlas() {
        bool isHighResolution = SHUtility.isHdSupported();
        string resolution =  isHighResolution ? "HD" : "SD";
        string atlasPath = isHighResolution ? "AltasHD/" : "AltasSD/";

        // Example: on an HD device this loads AltasHD/UI/Lobby_HD, and on SD it loads
        // AltasSD/UI/Lobby_SD.
        lobbyRef.replacement = Resources.Load(atlasPath + "UI/Lobby_" + resolution, typeof(UIAtlas)) as UIAtlas;
        shareRef.replacement = Resources.Load(atlasPath + "ShareUI/Share_" + resolution, typeof(UIAtlas)) as UIAtlas;
        shopRef.replacement = Resources.Load(atlasPath + "UI/Shop_" + resolution, typeof(UIAtlas)) as UIAtlas;
        socialRef.replacement = Resources.Load(atlasPath + "UI/Social_" + resolution, typeof(UIAtlas)) as UIAtlas;
        weaponRef.replacement = Resources.Load(atlasPath + "UI/Weapon_" + resolution, typeof(UIAtlas)) as UIAtlas;

        SystemLanguage language = SHUtility.GetApplicationSystemLanguage();
        switch (language) {
            case SystemLanguage.Chinese:
                UILocalRef.replacement = Resources.Load(atlasPath + "UI/UI_ZH_" + resolution, typeof(UIAtlas)) as UIAtlas;
                break;
            case SystemLanguage.Japanese:
                UILocalRef.replacement = Resources.Load(atlasPath + "UI/UI_JA_" + resolution, typeof(UIAtlas)) as UIAtlas;
                break;
            default:
                UILocalRef.replacement = Resources.Load(atlasPath + "UI/UI_EN_" + resolution, typeof(UIAtlas)) as UIAtlas;
                break;
        }
    }
}
