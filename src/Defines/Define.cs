/*
 * Holds the game's shared enumerations for confirm dialogs, layers, message popups and message
 * kinds, object kinds, play modes, scenes, sign-in services, sounds, slide directions, actor
 * states and window effects. Each member without an explicit number counts up by one from the
 * member before it.
 */
using UnityEngine; 

namespace Defines
{
    #region ENUM DEFINE


    public enum CONFIRM_TYPE
    {
        None = 0,
        UseResources,
        CancelUpgrade,
        DismissEmployee,
        HireEmployee,
        ExitGame,
        ReturnMain
    }

    /// <summary>
    /// Values are fixed explicitly rather than counted: UI is 5, UI0 and UI2 are 8 and 9, and the
    /// maze and ball layers run from 10 to 13, so reordering members does not change them.
    /// </summary>
    public enum Layer
    {
        Default = 0,
        UI=5,
        UI0=8,
        UI2=9,
        MazeGround = 10,
        MazeWall = 11,
        MazeGoal = 12,
        Ball = 13,
    }

    public enum MSG_POP_TYPE
    {
        None = 0,
        ConfirmBasic,		// [ Title ]/n [ Message ] / [OK][CANCEL]
        ConfirmBasicWarning,	// [ Title ]/n [ message ] / [OK][cancel]
        NoButton,		// view result etc...
        NoButtonTitle,		// view title message ... after several times disapper.
        ConfirmMulti		// view list & choice 
    }

    public enum MSG_TYPE
    {
        None = 0,
        NotEnoughIntCoin,
        NotEnoughHealthCoin,
        NoMoreAds,
        AdsRewardGiven,
        AdsFailed,
        BuyComplete,
        PayDeclined,
        Buyfailed,
        BuyCancel,
        SearchComplete
    }

	public enum OBJ_TYPE
	{
		None = 0,
		Board,
	    Dice,
    }
	
    public enum PLAY_MODE
    {
        None = 0,
        Play,
        Ar,
    }
    
    public enum SCENE
	{
		/// <summary>
		/// None is -2, below Intro at 0, so it never collides with a scene counted upward from
		/// Intro; Play follows as 1.
		/// </summary>
		None=-2,
		Intro = 0,
		Play,
	}
	
	public enum SERVICE_TYPE
	{
		None = 0,
		GameCenter,
		GooglePlay,
		Facebook,
	}

    public enum SFX_TYPE
    {
        None = 0,
    }
	
	public enum SLIDE
	{
		None = 0,
		Up,
		down,
		Left,
		Right,
	}

    public enum SND_TYPE
    {
        None = 0,
        Whip1,
        Whip2,
        Click1,
        Click2,
        Click3,
        GameStart,
        SelectDice,
        RollDice,
        CombineDice,
        Matching,
        Chain,
        TutoStart,
    }
	
    public enum STATE
    {
        None = 0,
        Idle,
		Move,
        Dead,
	}
	#endregion


    // UI Effect
    public enum UIEffect
    {
        /// <summary>
        /// WindowUI switches on these; its open routine handles ScaleUp and its close routine
        /// handles ScaleDown, while the other members are handled by both.
        /// </summary>
        None = 0,
        ScaleUp,
        ScaleDown,
        LToR,
        RToL,
        UpToDown,
        DownToUp,
        Custom,
        FadeInOut
    }
}
