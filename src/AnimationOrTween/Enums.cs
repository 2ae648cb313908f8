/*
 * Declares enumerations shared across the game. They cover server return codes, gesture and finger
 * phases, distance units, reset modes, device and cloud identifiers, sprite padding and flags,
 * gesture recognition states, tween direction and trigger settings, and ad kinds. None of the
 * types has behaviour. Wherever a value is stored, compared or cast to an integer, the explicit
 * numbers are what matter, so changing one changes the meaning of data already using it.
 */
using System;

public enum ReturnCode
{
    /// <summary>
    /// Zero means success, and every error code is positive, numbered consecutively from 1 to 24,
    /// so a comparison with zero separates success from failure.
    /// </summary>
    success = 0,
    ER_InternalError = 1,
    ER_ServerMaintanance = 2,
    ER_ClientUpdateNeeded = 3,
    ER_PleaseRelogin = 4,
    ER_DuplicateCall = 5,
    ER_ValidateTimeError = 6,
    ER_ProtocolValidateFail = 7,
    ER_NeedValidateData = 8,
    ER_RecordNotFound = 9,
    ER_InvalidProviderType = 10,
    ER_InvalidAuthSocialData = 11,
    ER_SocialAccountNotAvaliable = 12,
    ER_ProfileTokenNotMatched = 13,
    ER_AuthProviderReturnErrorCode = 14,
    ER_AuthProviderMobSMSZoneOrPhoneNull = 15,
    ER_AuthProviderMobSMSPhoneFormat = 16,
    ER_AuthProviderMobSMSVerifiyCodeNull = 17,
    ER_AuthProviderMobSMSVerifiyTooOften = 18,
    ER_AuthProviderMobSMSVerifiyCodeWrong = 19,
    ER_InvalidPrifileDataFomat = 20,
    ER_SaveProfileFailed = 21,
    ER_AccountTransferTokenExpire = 22,
    ER_AccountTransferProviderNotSupport = 23,
    ER_AccountTransferConflict = 24,
}

public enum ContinuousGesturePhase
{
    None = 0,
    Started = 1,
    Updated = 2,
    Ended = 3
}

public enum DistanceUnit
{
    Pixels,
    Inches,
    Centimeters
}

public enum FingerMotionPhase
{
    None = 0,
    Started = 1,
    Updated = 2,
    Ended = 3
}

/// <summary>
/// 手指悬停阶段枚举
/// </summary>
public enum FingerHoverPhase
{
    None = 0,
    Enter = 1,  // 进入
    Exit = 2    // 退出
}

public enum GestureResetMode
{
    Default,
    NextFrame,
    EndOfTouchSequence
}

/// <summary>
/// Explicit numbers keep each member's integer fixed even if the members are reordered.
/// </summary>
[Serializable]
public enum CloudServiceName
{
    Parse = 0,
    AVOS = 1,
    Copra = 2
}

[Serializable]
public enum DeviceType
{
    None = 0,
    Android = 1,
    iOS = 2
}

public enum SpPadStyle
{
    Transparent = 0,
    Clamp = 1,
    Repeat = 2
}

public enum SpFlag
{
    None = 0,
    JustCreated = 1,
    MarkedForDestruction = 2
}

public enum TwistMethod
{
    Standard,
    Pivot
}

/// <summary>
/// Gesture recognition state.
/// </summary>
public enum GestureRecognitionState
{
    Ready = 0,
    Started = 1,
    InProgress = 2,
    Failed = 3,
    Ended = 4,
    /// <summary>
    /// Recognized shares the value 4 with Ended, so the two compare equal and ToString may print
    /// either name; FailAndRetry therefore takes 5.
    /// </summary>
    Recognized = 4,
    FailAndRetry = 5,
}

namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and +1, the same numbers DisableCondition uses for the
		/// matching sense, so the two types line up when cast to int.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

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
		IgnoreDisabledState = 2,
	}
}

public enum VedioAdType
{
    Chance = 0,
    UnityAds = 1,
    Vungle = 2,
    JoyingMobi = 3,
    Chartboost = 4,
    Yomob = 5
}
