/*
 * Shows one friend row with a check mark that flips on click and reports each flip through
 * stateChanged. It also shows the user's avatar, taken from the local cache when present or else
 * downloaded and then cached.
 */
using SH;
using UnityEngine;

public class FBMessageCell : MonoBehaviour
{
    public event FBCellCheckStateChanged stateChanged;
    public GameObject check;
    public UILabel label;
    public UITexture avatar;
    [HideInInspector]
    public SHUserGame user;

    private Texture2D mTexture;
    /// <summary>
    /// Writing this field directly does not update the check object; CheckState keeps the two in
    /// step, and Start syncs them once.
    /// </summary>
    public bool isChecked = true;

    public bool CheckState
    {
        get
        {
            return isChecked;
        }
        set
        {
            if (isChecked != value)
            {
                isChecked = value;
                check.SetActive(isChecked);
            }
            
        }
    }

	void Start()
    {
        check.SetActive(isChecked);

        // Rows without an avatar widget, without a user, or with an FBUID of 0 keep the widget's
        // default texture.
        if (null != avatar && null != user && user.FBUID != 0)
        {
            string url = DDFacebook.avatarURL(user.FBUID.ToString());
            if (SHCache.isFileExist(url))
            {
                mTexture = SHCache.textureForKey(url, avatar.width, avatar.height);
                avatar.mainTexture = mTexture;
            }
            else
            {
                DownloadManager dw = DownloadManager.instance;
                dw.Push(new DownloadManager.Request(url, OnFinishDownload));
                dw.Execute();
            }
        }
	}

    void OnClick()
    {
        CheckState = !CheckState;
        if (null != stateChanged)
        {
            stateChanged();
        }
    }

     void OnDestroy()
    {
        if (mTexture != null) Destroy(mTexture);
    }

    void OnFinishDownload(WWW www)
    {
        if (null != www && string.IsNullOrEmpty(www.error))
        {
            // The previous texture is destroyed first so replacing it does not leak; OnDestroy
            // frees the last one.
            if (mTexture != null) Destroy(mTexture);
            mTexture = www.texture;
            avatar.mainTexture = mTexture;
            SHCache.cacheTexture(www.texture, www.url);
        }
    }
}
