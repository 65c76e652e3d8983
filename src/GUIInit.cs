/*
 * Picks HD or SD UI assets at startup and points the scene's reference atlases and fonts at them
 * through NGUI replacement, so widgets built on the references draw from the chosen set. A
 * separate localized atlas is chosen by system language: Chinese and Japanese get their own, and
 * any other language falls back to English.
 */
using SH;
using UnityEngine;

public enum GUICallback
{
    TryAginButton,
    GoHomeButton,
    SkipButton,
    RevocerButton,
    BuylevesPrice,
    BuylivesAlerView,
    BuylivesBuyBtn,
    BuylivesNonessential,
    BuylivesByCoins,
    BuylivesByMoney,
    Okbtn,
    Play,
    SoundMute,
    Quit,
    ResetPassword,
    Shop,
    Close,
    FanBookBtn,
    LevelsScroll_ArrowL,
    LevelsScroll_ArrowR
};
public class GUIInit : MonoBehaviour {

    public  UIAtlas         GUIRef;
    public  UIFont          GUIFontRef;
	public	UIAtlas			GUILocalRef;
	public	UIFont			missileFontRef;
    public UIAtlas shareRef;
	
	//管理资源的替换
	void     Awake ()
	{
		// Done in Awake so the replacements are in place before other scripts' Start methods run.
		LoadAtlas ();
    }

    void LoadAtlas()
    {
        // Each branch loads all four references from one resolution folder; if a path is missing,
        // Resources.Load returns null and that reference gets no replacement.
        if (SH.SHUtility.isHdSupported())
        {
            GUIRef.replacement = Resources.Load("AltasHD/GUI/GUI_HD",typeof( UIAtlas )) as UIAtlas;
            GUIFontRef.replacement = Resources.Load("AltasHD/Font/GUIFont_HD", typeof(UIFont)) as UIFont;
			missileFontRef.replacement = Resources.Load ("AltasHD/Font/MissileFnt_HD",typeof( UIFont)) as UIFont;
			shareRef.replacement = Resources.Load ("AltasHD/ShareUI/Share_HD", typeof(UIAtlas)) as UIAtlas;
        }
        else
        {
            GUIRef.replacement = Resources.Load("AltasSD/GUI/GUI_SD", typeof(UIAtlas)) as UIAtlas;
            GUIFontRef.replacement = Resources.Load("AltasSD/Font/GUIFont_SD", typeof(UIFont)) as UIFont;
			missileFontRef.replacement = Resources.Load ("AltasSD/Font/MissileFnt_SD",typeof( UIFont)) as UIFont;
			shareRef.replacement = Resources.Load ("AltasSD/ShareUI/Share_SD",typeof( UIAtlas)) as UIAtlas;
        }

		// Any language other than Chinese or Japanese gets the EN atlas in the matching
		// resolution.
		SystemLanguage language = SH.SHUtility.GetApplicationSystemLanguage ();
		if (language == SystemLanguage.Chinese) {
			if(SH.SHUtility.isHdSupported()){
				GUILocalRef.replacement = Resources.Load("AltasHD/GUI/GUI_ZH_HD",typeof( UIAtlas )) as UIAtlas;
			}else{
				GUILocalRef.replacement = Resources.Load("AltasSD/GUI/GUI_ZH_SD",typeof( UIAtlas )) as UIAtlas;
			}
		} else if (language == SystemLanguage.Japanese) {
			if(SH.SHUtility.isHdSupported()){
				GUILocalRef.replacement = Resources.Load("AltasHD/GUI/GUI_JA_HD",typeof( UIAtlas )) as UIAtlas;
			}else{
				GUILocalRef.replacement = Resources.Load("AltasSD/GUI/GUI_JA_SD",typeof( UIAtlas )) as UIAtlas;
			}
		} else {
			if(SH.SHUtility.isHdSupported()){
				GUILocalRef.replacement = Resources.Load("AltasHD/GUI/GUI_EN_HD",typeof( UIAtlas )) as UIAtlas;
			}else{
				GUILocalRef.replacement = Resources.Load("AltasSD/GUI/GUI_EN_SD",typeof( UIAtlas )) as UIAtlas;
			}
		}

    }
}
