/*
 * In-game HUD that shows the level text, the current and next level numbers, and a progress slider
 * with an arrow that follows it. OnCreate measures the slider's foreground width once and derives
 * the arrow's leftmost x from it. SetProgressSlider then maps a 0 to 1 rate onto that span. OnInit
 * fills in the level numbers from the user's play level.
 */
using UnityEngine;

public class cUI_InGame : cUIBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private UILabel _levelLabel;
    [SerializeField] private UISlider _progressSlider;
    [SerializeField] private UILabel _curLevelLabel;
    [SerializeField] private UILabel _nextLevelLabel;
    [SerializeField] private Transform _arrowTransform;

    private System.Text.StringBuilder _stringBuilder;
    private int _progressSliderWidth;
    private float _arrowStartPosition;

    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.INGAME;
        _uiType = eUI_TYPE.MAIN;

        // The builder survives between creations, so it is only allocated the first time.
        if (_stringBuilder == null)
        {
            _stringBuilder = new System.Text.StringBuilder();
        }

        _progressSliderWidth = _progressSlider.foregroundWidget.width;
        // This is the slider's left end: its x minus half its width. For example, x 0 with width
        // 400 gives -200.
        _arrowStartPosition = _progressSlider.transform.localPosition.x - (_progressSliderWidth * 0.5f);
    }

    public override void OnInit()
    {
        base.OnInit();

        int playLevel = cUserInfo.UserInfoData.PlayLevel;
        SetProgressLevel(playLevel);
    }

    public void SetLevelText(int inLevel)
    {
        // Setting Length to 0 empties the shared builder before the new text is appended.
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Level : ");
        _stringBuilder.Append(inLevel);
        _levelLabel.text = _stringBuilder.ToString();
    }

    public void SetProgressLevel(int inLevel)
    {
        // For example, level 3 shows 3 as the current level and 4 as the next.
        int nextLevel = inLevel + 1;
        _curLevelLabel.text = inLevel.ToString();
        _nextLevelLabel.text = nextLevel.ToString();
    }

    public void SetProgressSlider(float inRate)
    {
        _progressSlider.value = inRate;

        Vector3 pos = _arrowTransform.localPosition;
        // Continuing the example above, rate 0.5 gives -200 + 400 * 0.5 = 0, the middle of the
        // slider.
        pos.x = _arrowStartPosition + (_progressSliderWidth * inRate);
        _arrowTransform.localPosition = pos;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _stringBuilder = null;
    }
}
