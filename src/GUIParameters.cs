/*
 * Measures the display once at Awake and derives GUI layout values from it. Physical size in
 * inches comes from the Android-reported DPI, and the diagonal sets the phone or tablet class,
 * which picks text sizes and the zoom limit. A main panel height is scaled from a design height.
 * Every frame Update calls Recheck, which in windowed mode enforces a minimum 640x480 window; the
 * measured values are not refreshed after Awake. Other code reads the results through the
 * read-only properties.
 */
using UnityEngine;

public class GUIParameters : MonoBehaviour
{
	/// <summary>
	/// Diagonal in inches at or above which the device is treated as a tablet.
	/// </summary>
	public readonly float TABLET_MIN_DIAGONAL = 5.5f;
    /// <summary>
    /// Design reference heights: the main panel height is the GUI height scaled by the real screen
    /// height over these.
    /// </summary>
    public readonly float TABLET_DESIGNED_HEIGHT = 768;
    public readonly float PHONE_DESIGNED_HEIGHT = 320;

    public float TabletGUIHeight = 143;
    public float PhoneGUIHeight = 67;
    public float PhoneLevelInitScale = 1.15f;

    /// <summary>
    /// Static, so shared by all instances; InitGUIParameters overwrites MaxZoom with 2 for tablets
    /// and 3 for phones.
    /// </summary>
    public static float MinZoom = 0.89f;
    public static float MaxZoom = 2;

    private float _DPI;
    private float _ScreenWidth;
    private float _ScreenHeight;
    private float _ScreenWidthInInchs;
    private float _ScreenHeightInInchs;
    private float diagonalInInches;
    private float _MainPanelHeight;
    private float _ASPECT;
    private bool _IsTablet;
    private uint _StringsCount;
    private bool _fullScreenAdjusted;
    private bool _fullScreenMode;
    private bool _firstCheck;
    private float _TextMinHorizontalSpacing;
    private float _TextMinVerticalSpacing;
    /// <summary>
    /// Its y value is the divisor for ASPECT, so it must be set before Awake runs; a zero y yields
    /// an infinite or NaN float.
    /// </summary>
    public Vector2 GuiNativeSize;
    public TextParameters TextParams;
    public Timings Timings;

    public float DPI
    {
        get
        {
            return _DPI;
        }
    }

    public float ScreenWidth
    {
        get
        {
            return _ScreenWidth;
        }
    }

    public float ScreenHeight
    {
        get
        {
            return _ScreenHeight;
        }
    }

    public float ScreenWidthInInchs
    {
        get
        {
            return _ScreenWidthInInchs;
        }
    }

    public float ScreenHeightInInchs
    {
        get
        {
            return _ScreenHeightInInchs;
        }
    }

    public float ScreenDiagonalInInchs
    {
        get
        {
            return diagonalInInches;
        }
    }

    public float MainPanelHeight
    {
        get
        {
            return _MainPanelHeight;
        }
    }

    public float ASPECT
    {
        get
        {
            return _ASPECT;
        }
    }

    public bool IsTablet
    {
        get
        {
            return _IsTablet;
        }
    }

    public uint StringsCount
    {
        get
        {
            return _StringsCount;
        }
    }

    public float TextMinHorizontalSpacing
    {
        get
        {
            return _TextMinHorizontalSpacing;
        }
        set
        {
            _TextMinHorizontalSpacing = value;
        }
    }

    public float TextMinVerticalSpacing
    {
        get
        {
            return _TextMinVerticalSpacing;
        }
        set
        {
            _TextMinVerticalSpacing = value;
        }
    }

    void Awake()
    {
        // _firstCheck makes AdjustFullScreenMode apply a resolution on its first call even when
        // the size already matches.
        _firstCheck = true;
        _fullScreenAdjusted = false;
        InitGUIParameters();
    }

    void Start()
    {
    }

    void Update()
    {
        Recheck();
    }

    /**
     * in windowed mode keeps the window at least 640x480
     */

    public bool Recheck()
    {
        // Only windowed mode is adjusted, and each axis below its minimum is raised on its own.
        // For example, 800x400 becomes 800x480, and SetResolution is called only when something
        // changed.
        if (!Screen.fullScreen)
        {
            int newScreenWidth = Screen.width;
            int newScreenHeight = Screen.height;

            bool adjustMode = false;
            if (newScreenWidth < 640)
            {
                newScreenWidth = 640;
                adjustMode = true;
            }
            if (newScreenHeight < 480)
            {
                newScreenHeight = 480;
                adjustMode = true;
            }

            if (adjustMode)
            {
                Screen.SetResolution(newScreenWidth, newScreenHeight, false);
            }
        }
        
        return false;
    }



    private void InitGUIParameters()
    {
        _fullScreenMode = Screen.fullScreen;

        _DPI = GetDPI();
        _ScreenWidth = Screen.width;
        _ScreenHeight = Screen.height;
        // Pixels divided by DPI give inches; e.g. 1280x800 at 213 DPI is about 6.01 by 3.76
        // inches, a diagonal of about 7.09, so a tablet.
        _ScreenWidthInInchs = Screen.width / _DPI;
        _ScreenHeightInInchs = Screen.height / _DPI;
        diagonalInInches = Mathf.Sqrt(
            Mathf.Pow(_ScreenWidthInInchs, 2) + Mathf.Pow(_ScreenHeightInInchs, 2));
        
         Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);

        Timings = new Timings();
        TextParams = new TextParameters();

        // A phone such as 720x1280 at 320 DPI measures 2.25 by 4 inches, a diagonal of about 4.59,
        // below 5.5, so it takes the phone branch.
        if (diagonalInInches >= TABLET_MIN_DIAGONAL)
		{
            _IsTablet = true;
            _StringsCount = 2;
            MaxZoom = 2.0f;
            TextParams.initForTablets();
        }
        else
        {
            _IsTablet = false;
            _StringsCount = 1;
            MaxZoom = 3.0f;
            TextParams.initForPhones();
        }
        // Panel height depends on _IsTablet, and ASPECT depends on the panel height, so this order
        // must stay.
        CalculateMainPanelHeight();
        CalculateASPECT();
        Debug.Log("NORTEVIK GUIParameters : InitGUIParameters \n" + ToString());
    }

    private void CalculateASPECT()
    {
        _ASPECT = _MainPanelHeight / GuiNativeSize.y;
    }

    private float GetDPI()
    {
        // Reaches the current Android activity through the Unity player class and fills a
        // DisplayMetrics object via the WindowManager's default Display and getMetrics. It then
        // averages the horizontal and vertical DPI.
        AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject actObj = actClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics");

        actObj.Call<AndroidJavaObject>("getWindowManager").Call<AndroidJavaObject>("getDefaultDisplay").Call("getMetrics", metrics);

		return (metrics.Get<float>("xdpi") + metrics.Get<float>("ydpi")) * 0.5f;
    }

    private void CalculateMainPanelHeight()
    {
        // E.g. a tablet 800 pixels high gives 800 * 143 / 768, about 149; a phone 1280 high gives
        // 1280 * 67 / 320 = 268.
        if (_IsTablet)
        {
            _MainPanelHeight = _ScreenHeight * TabletGUIHeight / TABLET_DESIGNED_HEIGHT;
        }
        else
        {
            _MainPanelHeight = _ScreenHeight * PhoneGUIHeight / PHONE_DESIGNED_HEIGHT;
        }
    }

    private void AdjustFullScreenMode()
    {
        Resolution[] rs = Screen.resolutions;
        // Takes the last entry of Screen.resolutions and switches to it full-screen if the current
        // size differs, or on the first call.
        Resolution r = rs[rs.Length - 1];

        if ((Screen.width != r.width || Screen.height != r.height) || _firstCheck)
        {
            _fullScreenAdjusted = true;
			NortevikUtils.NortevikDebugOut("TIMETRAP: AdjustFullScreenMode " + r.width.ToString() + " : " + r.height.ToString());
            Screen.SetResolution(r.width, r.height, true);
            _firstCheck = false;
        }
    }

    private void AdjustWindowedMode()
    {
        int screenHeight;
        int screenWidth;

        // Picks a window size tier from the desktop resolution. A 1920x1200 desktop gets 1350x1000
        // and 1600x900 gets 1080x800, while 1366x768 falls through to 640x480 because its height
        // is under 800.
        if ((Screen.currentResolution.height >= 1100) && (Screen.currentResolution.width >= 1500))
        {
            screenHeight = 1000;
            screenWidth = 1350;
        }
        else if (Screen.currentResolution.height >= 900)
        {
            screenHeight = 800;
            screenWidth = 1080;
        }
        else if (Screen.currentResolution.height >= 800)
        {
            screenHeight = 768;
            screenWidth = 1024;
        }
        else
        {
            screenWidth = 640;
            screenHeight = 480;
        }

        Screen.SetResolution(screenWidth, screenHeight, false);
    }

    /// <summary>
    /// Builds the multi-line summary logged at the end of InitGUIParameters; StringsCount and the
    /// zoom limits are not included.
    /// </summary>
    public override string ToString()
    {
        return "GUIParameters:\n" +
        "DPI: " + _DPI + "\n" +
        "W+H: (" + _ScreenWidth + ":" + _ScreenHeight + ")\n" +
        "W " + _ScreenWidthInInchs + " inches\n" +
        "H " + _ScreenHeightInInchs + " inches\n" +
        "Diagonal " + diagonalInInches + " inches\n" +
        "IsTablet: " + _IsTablet + "\n" +
        "MainPanelHeight: " + _MainPanelHeight + "\n" +
        "ASPECT: " + _ASPECT + "\n";
    }
}

/// <summary>
/// Text styling per device class. Because it is a struct, its init methods change the
/// GUIParameters.TextParams field in place: they are called on the field itself, not on a copy.
/// </summary>
public struct TextParameters
{
    public string DefaultFont;
    public Color DefaultTextColor;
    public int ScopeSize;
    public int WordsTextSize;
    public int TaskPanelTextSize;
    public int DownMessageTextSize;
    public int HintTimerSize;
    public int HolderScoreSize;
    public int HolderMultiSize;
    public int DialogOkTextSize;
    public int DialogCancelTextSize;
    public int DialogStr1Size;
    public int DialogStr2Size;
    public int FirstScreenTextSize;

    public void initForPhones()
    {
        DefaultFont = "Fonts/NotoSans-Regular";
        DefaultTextColor = new Color(1f, 1f, (224f / 255f), 1f);
        ScopeSize = 20;
        WordsTextSize = 30;
        TaskPanelTextSize = 20;
        DownMessageTextSize = 30;
        HintTimerSize = 24;
        HolderScoreSize = 18;
        HolderMultiSize = 16;
        DialogOkTextSize = 18;
        DialogCancelTextSize = 18;
        DialogStr1Size = 18;
        DialogStr2Size = 18;
        FirstScreenTextSize = 16;
    }
    /// <summary>
    /// Tablets differ from phones only in WordsTextSize (20 vs 30) and the dialog OK and Cancel
    /// sizes (20 vs 18).
    /// </summary>
    public void initForTablets()
    {
        DefaultFont = "Fonts/NotoSans-Regular";
        DefaultTextColor = new Color(1f, 1f, (224f / 255f), 1f);
        ScopeSize = 20;
        WordsTextSize = 20;
        TaskPanelTextSize = 20;
        DownMessageTextSize = 30;
        HintTimerSize = 24;
        HolderScoreSize = 18;
        HolderMultiSize = 16;
        DialogOkTextSize = 20;
        DialogCancelTextSize = 20;
        DialogStr1Size = 18;
        DialogStr2Size = 18;
        FirstScreenTextSize = 16;
    }
}


/// <summary>
/// Speed values, created with fixed defaults when InitGUIParameters runs.
/// </summary>
public class Timings
{
    public float MenuSpeed;

    public float PuzzleRotationAngleSpeed;

    public Timings()
    {
        MenuSpeed = 2000;

        PuzzleRotationAngleSpeed = 6.0f;
    }
}
