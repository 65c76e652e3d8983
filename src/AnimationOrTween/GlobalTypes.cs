/*
 * Declares the game's shared enums and callback delegate types. There is no logic here. Most types
 * sit in the global namespace, and only the three tween-control enums at the end are inside
 * AnimationOrTween. Every enum member has an explicit value, so a stored or cast integer keeps its
 * meaning if members are reordered. UnityEngine is imported for the Vector2 parameter of
 * StretchFixedSizeChanged.
 */
using UnityEngine;

public enum ADLayout
{
    topLeft = 0,
    topRight = 1,
    bottomLeft = 2,
    bottomRight = 3,
}

public delegate void AnimaionDidFinished(SHAnimationDigital ani);

public enum CurrencyType
{
    money = 0,
    gold = 1,
}

public delegate void DataChanged(string datasourceID);

public delegate void FBCellCheckStateChanged();

public delegate void FBGetFriendsDelegate(string error, string friendsJsonArray);

public delegate void FBLoginDelegate(string error, string uid, string nick, string avatar, string gender, string accessToken, double expirationDate);

public enum FBMessageType
{
    ask = 0,
    send = 1,
    sendFB = 2,
}

public delegate void FBSendRequstDelegate(string error, string friendsJsonArray);

public delegate void FBShareAppLinkDelegate(bool success);

public delegate void FBSharePictureDelegate(bool success);

public enum Formation
{
    random = 0,
    arc = 1,
    line = 2,
    diagonal = 3,
    v = 4,
}

public enum GameStatus
{
    popping = 0,
    guiding = 1,
    entering = 2,
    transition = 3,
    running = 4,
    paused = 5,
    winning = 6,
    won = 7,
    revive = 8,
    losing = 9,
    lost = 10,
    finish = 11,
}

public delegate void GunEquipmentChanged(GunInfo info);

public enum GunType
{
    Short = 0,
    Long = 1,
}

public enum LevelType
{
    Total = 0,
    TimeTotal = 1,
    Target = 2,
    TimeTarget = 3,
}

public delegate void LifeRequestsArrived();

public delegate void LifeRequestsProcessed();

/// <summary>
/// The uint base type is required because B and C are larger than int.MaxValue. With an int base,
/// these constants would not compile.
/// </summary>
public enum MD5InitializerConstant : uint
{
    A = 1732584193u,
    B = 4023233417u,
    C = 2562383102u,
    D = 271733878u,
}

/// <summary>
/// PSPriceType has the same numbers as CurrencyType, but it is a separate type, so converting
/// between the two needs an explicit cast through int.
/// </summary>
public enum PSPriceType
{
    Money = 0,
    Gold = 1,
}

public enum PathType
{
    O = 0,
    V = 1,
    I = 2,
}

public enum PauseButton
{
    Continue = 0,
    Restart = 1,
    Quit = 2,
}

public delegate void PauseDidCloseWithButton(PauseButton button);

public enum PropertyType
{
    force = 0,
    speed = 1,
    coolling = 2,
}

public enum RadarStatus
{
    yellow = 0,
    red = 1,
}

/// <summary>
/// RockStatus and RockType both use 0 for noRock, so a default-initialised field of either type
/// reads as noRock.
/// </summary>
public enum RockStatus
{
    noRock = 0,
    beginRock = 1,
    endRock = 2,
}

public enum RockType
{
    noRock = 0,
    smallLR = 1,
    bigLR = 2,
    Circle = 3,
}

/// <summary>
/// The values are distinct powers of two, so buttons can be combined with bitwise OR and tested
/// with AND. No [Flags] attribute is declared, so ToString on a combined value such as 6 prints the
/// number rather than member names.
/// </summary>
public enum SHButton
{
    Close = 1,
    No = 2,
    Yes = 4,
}

public enum SHDigitalType
{
    currency = 0,
    time = 1,
}

public delegate void SHLoadingBoxCancelled();

public delegate void SHMessageBoxDelegate(SHButton button);

public enum SHStatus
{
    statusFailed = 0,
    statusSuccess = 1,
}

public enum SHTypeDevice
{
    deviceIphone = 0,
    deviceIpad = 1,
    deviceAndroid = 2,
}

/// <summary>
/// The values start at 4, so default(SHTypeIapGoods), which is 0, matches no named member.
/// </summary>
public enum SHTypeIapGoods
{
    goodsLife = 4,
    goodsBall = 5,
    goodsTime = 6,
}

public enum SHTypeIapVerify
{
    iapError = 0,
    iapValidate = 1,
    iapInvalidate = 2,
}

public enum SHTypeNotification
{
    longTimeNoSee = 1,
    lifeIsFull = 2,
    other = 3,
}

public delegate void SettingMusicChanged(bool isOn);

public delegate void SliderValueChanged(UISlider slider);

public enum StrechType
{
    width = 0,
    height = 1,
    both = 2,
}

public delegate void StretchFixedSizeChanged(UIWidget widget, Vector2 delta);

public delegate void TapjoyRewardReceived(int rewards);

public enum ToolType
{
    missle = 0,
    repaire = 1,
    armor = 2,
}

public enum ToolsSequences
{
    BuyReapire = 0,
    StartGame = 1,
    Finished = 2,
}

public delegate void TransitionCall();

public enum WeaponeSequences
{
    Recommented = 0,
    BuyShortGun = 1,
    BuyLongGun = 2,
    UpgradeCD = 3,
    GoNext = 4,
    Finished = 5,
}

/// <summary>
/// Each network-completion delegate from here on takes the SHInterface that made the call and a
/// result whose type depends on the request. A single signature therefore cannot serve all of them.
/// </summary>
public delegate void askLifeDidFinish(SHInterface net, SHRcv result);

public delegate void bindFacebookDidFinish(SHInterface net, SHRcvFacebookBind result);

public delegate void confirmLifeDidFinish(SHInterface net, SHRcvLifeConfirms result);

public delegate void didDismissInterstitial(string arg);

public delegate void didShowInterstitial(string arg);

public delegate void lifeReceivesDidFinish(SHInterface net, SHRcvLives result);

public delegate void lifeRequestsDidFinish(SHInterface net, SHRcvLives result);

public delegate void loginDidFinish(SHInterface net, SHRcvLogin result);

public delegate void purchaseDidFinished(string error, string receipt, string order);

public delegate void restoreDidFinished(string error, DDIAPItem[] items);

public delegate void sendFBLifeDidFinish(SHInterface net, SHRcv result);

public delegate void sendLifeDidFinish(SHInterface net, SHRcv result);

public delegate void uploadTokenDidFinish(SHInterface net, SHRcv result);

public delegate void verifyDidFinish(SHInterface net, SHRcvIapVerify result);

namespace AnimationOrTween
{
    /// <summary>
    /// Reverse and Forward are -1 and +1, so the value's sign gives the playback direction and
    /// Toggle sits at zero.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// These values line up with Direction: -1 pairs with Reverse and 1 with Forward.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
