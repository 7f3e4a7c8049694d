/*
 * Keeps the single player character. It builds the character's resource path from table data,
 * instantiates and sets up the character, forwards each fixed update to it and destroys it.
 * Initialize must run before CreateCharacter, which uses the shared StringBuilder. Destroy clears
 * that builder, so Initialize must run again before the next CreateCharacter.
 */
using System.Text;
using UnityEngine;

public class cPlayerManager : cSingleton<cPlayerManager> {
    
    private StringBuilder _stringBuilder;
	private cCharacter _player;

	public cCharacter Player { 
		get {
			return _player;
		}
	}


	public void Initialize() {
        if (_stringBuilder == null)
        {
            _stringBuilder = new StringBuilder();
        }
	}
		
	public cCharacter CreateCharacter(int inCharacterId) {
        // Destroys any existing player first, so only one exists at a time.
        if (_player != null)
        {
            GameObject.Destroy(_player.GameObject);
            _player = null;
        }

        cCharacterData characterData = cExcelDataManager.GetCharacterData(inCharacterId);
        _stringBuilder.Length = 0;
        // Example: a resourceName of Hero gives the path Character/Hero.
        _stringBuilder.Append("Character/");
        _stringBuilder.Append(characterData.resourceName);
        _player = cResourceManager.Instantiate<cCharacter>(_stringBuilder.ToString());
        _player.Create(characterData);
        return _player;
	}

    /// <summary>
    /// Needs CreateCharacter first; places the player at the origin in IDLE.
    /// </summary>
    public void InitPlayer() {
        _player.Init();
        _player.SetPosition(Vector3.zero);
        _player.ChangeState(eCHARACTER_STATE.IDLE);
    }

	public void DestroyPlayer() {
		if (_player == null) {
			return;
		}

		GameObject.Destroy(_player.GameObject);
		_player = null;
	}

	public void FixedUpdate() {
		if (_player != null) {
			_player.OnUpdate();
		}
	}

	public void Destroy() {
		if (_player != null) {
			GameObject.Destroy(_player.GameObject);
			_player = null;
		}

        _stringBuilder = null;
	}
}
