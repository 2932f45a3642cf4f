using System;

/// <summary>
/// Each location is its own bit, so several can be OR-ed into one value.
/// </summary>
public enum AkGlobalCallbackLocation
{
	AkGlobalCallbackLocation_Register 						= (1 << 0),		///< Whenever a callback is registered (all platforms that we know off).
	AkGlobalCallbackLocation_Begin 							= (1 << 1),		///< At the very begining of each frame (all platforms that we know off).
	AkGlobalCallbackLocation_PreProcessMessageQueueForRender 	= (1 << 2),		///< Just before the Wwise rendering/message queue processing (all platforms that we know off).
	AkGlobalCallbackLocation_BeginRender 					= (1 << 3),		///< Just before the Wwise rendering (on consoles, usually in parallel with the graphics display).
	AkGlobalCallbackLocation_EndRender 						= (1 << 4),		///< Just after the Wwise rendering (on consoles, usually in parallel with the graphics display).
	AkGlobalCallbackLocation_End 							= (1 << 5),		///< At the very end of a frame, just before the call to present the new frame (all platforms that we know off).
	AkGlobalCallbackLocation_Term 							= (1 << 6),		///< Whenever the wwise sound engine terminate.
	/// <summary>
	/// A count of the seven locations above, not a bit; 7 also equals Register | Begin |
	/// PreProcessMessageQueueForRender (1 + 2 + 4), so it must not be OR-ed with them.
	/// </summary>
	AkGlobalCallbackLocation_Num							= 7,
};

/// <summary>
/// Flags combine by OR, e.g. Peak | RMS = 5; bit 3 (value 8) is left unused.
/// </summary>
public enum AkMeteringFlags
{
	AK_NoMetering					= 0,		///< Default, no metering.
	AK_EnableBusMeter_Peak 			= 1 << 0,	///< Peak metering. Cost: 1 peak value per channel.
	AK_EnableBusMeter_TruePeak		= 1 << 1,	///< True peak metering. Cost: 4 peak values per channel + computation cost.
	AK_EnableBusMeter_RMS			= 1 << 2,	///< RMS metering. Cost: 1 RMS value per channel.
	AK_EnableBusMeter_KPower		= 1 << 4	///< K power metering.
}

public enum AkAudioAPI
{
	AkAPI_Wasapi 	= 1 << 0,
	AkAPI_XAudio2 	= 1 << 1,
	AkAPI_DirectSound = 1 << 2,
	/// <summary>
	/// All three APIs together: 1 | 2 | 4 = 7.
	/// </summary>
	AkAPI_Default = AkAPI_Wasapi | AkAPI_XAudio2 | AkAPI_DirectSound,
};

public enum AkAudioOutputType
{
	AkOutput_None = 0,
	AkOutput_Dummy,
	AkOutput_MergeToMain,
	AkOutput_Main,
	AkOutput_Secondary,
	/// <summary>
	/// Equals 5, the number of entries before it; AkOutput_Plugin follows as 6.
	/// </summary>
	AkOutput_NumBuiltInOutputs,
	AkOutput_Plugin
};

/// <summary>
/// info is untyped, so a handler has to cast it to the type that matches type.
/// </summary>
public struct AkEventCallbackMsg
{
	public AkCallbackType type;
	public UnityEngine.GameObject sender;
	public object info;
}

public enum AkNodeType
{
	AkNodeType_Default = 0,	// Sound SFX or Actor-Mixer.
	AkNodeType_Bus = 1,		// Bus.
};

public enum AkGroupType
{
	AkGroupType_Switch = 0,			// Switch group. 
	AkGroupType_State = 1,          // State group.
};

public enum AkBusType
{
	AkBusType_Master = 1,			// Master audio bus. 
	AkBusType_Primary = 2,          // Primary side chain audio bus.
};

public enum AkPositionSourceType
{
	AkUserDef = 0,	// User-feed position. 
	AkGameDef = 1,  // Game-defined position.
};

public enum AkPannerType
{
	Ak2D = 0,	// 2D
	Ak3D = 1,  // 3D
};

public enum AkPanningRule
{
	AkPanningRule_Speakers = 0,
	AkPanningRule_Headphones = 1
};

public enum AkSoundQuality
{
	AkSoundQuality_High = 0,
	AkSoundQuality_Low = 1,
};


/// <summary>
/// Direct is 0 and cannot be detected with a bitwise AND; compare it by equality.
/// </summary>
public enum AkConnectionType
{
	ConnectionType_Direct 			= 0,
	ConnectionType_GameDefSend 		= 1 << 0,
	ConnectionType_UserDefSend 		= 1 << 1,
	ConnectionType_CrossDeviceSend 	= 1 << 2,
};

    public enum AkMemPoolAttributes
    {
        AkNoAlloc = 0,						// Don't allocate any memory
        AkMalloc = 1 << 0,					// Use regular malloc (calls AkMalloc)
        AkVirtualAlloc = 1 << 1,			// Use VirtualAlloc
        /// <summary>
        /// Value 3; ANDing with it keeps only the allocation kind (0, 1 or 2).
        /// </summary>
        AkAllocMask = (1 << 0) | (1 << 1),	// NoAlloc | Malloc | VirtualAlloc
        AkFixedSizeBlocksMode = 1 << 3,		// The pool consists of fixed size blocks
        /// <summary>
        /// Same value (8) as AkFixedSizeBlocksMode; ANDing with it isolates that one bit.
        /// </summary>
        AkBlockMgmtMask = 1 << 3,			// FixedSizeBlocksMode
    };

public enum AkCurveInterpolation
{
	AkCurveInterpolation_Log3 = 0,      ///< Log3 shape, based on quared transfer function.  Strong attenuation until near the end of the range.
	
	AkCurveInterpolation_Sine = 1,		///< Sinusoidal shape, value based.  This one has "ease in - ease out" shape - it tapers in both ends.

	AkCurveInterpolation_Log1 = 2,	    ///< Log1 shape, based on amplitude transfer function.
	
	AkCurveInterpolation_InvSCurve = 3, ///< Inverted S-Curve.
	
	AkCurveInterpolation_Linear = 4,	///< Linear transfer function.
	
	AkCurveInterpolation_SCurve = 5,	///< S-Curve.
	
	AkCurveInterpolation_Exp1 = 6,	    ///< Exp1 shape, based on amplitude transfer function.
	
	AkCurveInterpolation_SineRecip = 7,	///< Sinusoidal shape, value based.  This one has "ease out - ease in" shape - it bulges in the middle.
	
	AkCurveInterpolation_Exp3 = 8,		///< Exp3 shape, based on quared transfer function.  Power attenuation is rather flat until near the end of the range.
	
	/// <summary>
	/// Shares value 8 with Exp3, so turning 8 back into a name may give either one.
	/// </summary>
	AkCurveInterpolation_LastFadeCurve = 8,			///< Helper value.
	
	AkCurveInterpolation_Constant = 9				///< No interpolation.
};

//Audio Format Flags
public enum AkChannelConfigType
{
	AK_ChannelConfigType_Anonymous 	= 0,
	AK_ChannelConfigType_Standard 	= 1,
	AK_ChannelConfigType_Ambisonic 	= 2
};

public enum AkChannelOrdering
{
	ChannelOrdering_Standard 	= 0,
	ChannelOrdering_RunTime 	= 1
};

//AkBankContent
public enum AkBankContent
{
	AkBankContent_StructureOnly = 0, ///< Bank with structure only, no sound data.  Useful to resolve external dependencies at runtime.
	AkBankContent_All = 1	         ///< Bank with structure and all sound data.
};

public enum DynamicSequenceType
{
	DynamicSequenceType_SampleAccurate = 0,
	DynamicSequenceType_NormalTransition = 1
};

public enum AkActionOnEventType
{
	AkActionOnEventType_Stop = 0, 		///< Stop (same as pre-v14.0).
	AkActionOnEventType_Pause = 1, 		///< Pause.
	AkActionOnEventType_Resume = 2, 	///< Resume.
	AkActionOnEventType_Break = 3,		///< Stop as soon as possible.
	AkActionOnEventType_ReleaseEnvelope = 4		///< Let the release of the envelope play out, then stop. Use AK::SoundEngine::ExecuteActionOnEvent()'s parameter fTransitionDuration to control how quickly the envelope is released.
};
