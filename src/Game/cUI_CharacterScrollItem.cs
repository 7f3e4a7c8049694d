/*
 * Create stores the lobby and grid, and CreateNewCharacter sets the data and redraws the slot,
 * which shows either the empty-slot object or the character's name. PlayAnimation enables the
 * animator and stores the clip's length as a countdown. OnUpdate lowers that countdown by game
 * delta time until StopAnimation disables the animator.
 */
using UnityEngine;

/// <summary>
/// One slot of the lobby's character list: an owned character's name, or the empty buy slot. The
/// lobby ticks it through OnUpdate, which ends a played clip after its length.
/// </summary>
public class cUI_CharacterScrollItem : cMonoBehaviourBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private Animator _animator;
    [SerializeField] private UILabel _nameLabel;
    [SerializeField] private GameObject _emptySlotObject;

    private cUI_Lobby _lobbyUI;
    private UIGrid _grid;
    private cCharacterData _characterData;
    private float _animationTime;

    public cCharacterData CharacterData { get { return _characterData; } }

    public void Create(cUI_Lobby inLobbyUI, UIGrid inGrid)
    {
        _lobbyUI = inLobbyUI;
        _grid = inGrid;
    }

    /// <summary>
    /// Stops any clip and shows the slot as it stands; the character, if any, is kept.
    /// </summary>
    public void Init()
    {
        StopAnimation();
        RefreshSlot();
    }

    public void CreateNewCharacter(cCharacterData inCharacterData)
    {
        _characterData = inCharacterData;
        RefreshSlot();
    }

    public bool IsCharacter()
    {
        return _characterData != null;
    }

    public void PlayAnimation(string inAnimationName)
    {
        if (_animator == null)
        {
            return;
        }

        _animator.enabled = true;
        _animator.Play(inAnimationName);
        // A clip name not found in the controller gives 0, so OnUpdate returns early and never
        // disables the animator for that clip.
        _animationTime = GetAnimationLenth(inAnimationName);
    }

    public float GetAnimationLenth(string inAnimationName)
    {
        if (_animator == null)
        {
            return 0f;
        }

        RuntimeAnimatorController runtimeController = _animator.runtimeAnimatorController;
        // Searches the controller's clips by name; if two clips share a name, the first one's
        // length is used.
        for (int i = 0; i < runtimeController.animationClips.Length; i++)
        {
            if (runtimeController.animationClips[i].name == inAnimationName)
            {
                return runtimeController.animationClips[i].length;
            }
        }

        return 0f;
    }

    public void OnUpdate()
    {
        if (_animationTime <= 0f)
        {
            return;
        }

        // Example: a 0.5 s clip ticked at 0.2 s leaves 0.3, then 0.1, then -0.1, and the third
        // tick stops it.
        _animationTime -= cTime.GameTime.DeltaTime;
        if (_animationTime <= 0f)
        {
            StopAnimation();
        }
    }

    private void StopAnimation()
    {
        // The time is cleared before the null check, so OnUpdate stops counting even when there is
        // no animator.
        _animationTime = 0f;

        if (_animator == null)
        {
            return;
        }

        _animator.enabled = false;
    }

    private void RefreshSlot()
    {
        bool isCharacter = IsCharacter();
        _emptySlotObject.SetActive(!isCharacter);
        _nameLabel.text = isCharacter ? _characterData.resourceName : string.Empty;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _lobbyUI = null;
        _grid = null;
        _characterData = null;
    }
}
