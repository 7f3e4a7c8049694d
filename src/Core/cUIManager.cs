using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each UI once from its prefab UI/&lt;name&gt; under the UIRoot and then shows and hides it.
/// Shown UIs are kept in the order they were shown, so the back key can close the newest sub UI.
/// </summary>
public class cUIManager : cMonoSingleton<cUIManager>
{
    [SerializeField]
    private UIRoot _uiRoot = null;

    private const string UI_PATH = "UI/";

    private Dictionary<eUIKey, cUIBase> _uiDic = new Dictionary<eUIKey, cUIBase>();
    private List<cUIBase> _showUIList = new List<cUIBase>();

    public UIRoot UIRoot { get { return _uiRoot; } }

    #region Public

    /// <summary>
    /// The first call instantiates the UI and runs OnCreate; every call shows it and runs OnInit,
    /// also when it is already shown.
    /// </summary>
    public T CreateUI<T>(eUIKey inUIKey, string inPrefabName) where T : cUIBase
    {
        cUIBase ui = null;
        if (_uiDic.TryGetValue(inUIKey, out ui) == false || ui == null)
        {
            ui = cResourceManager.Instantiate<T>(UI_PATH + inPrefabName);
            if (ui == null)
            {
                Debug.LogError("cUIManager: no UI prefab " + UI_PATH + inPrefabName);
                return null;
            }

            if (_uiRoot != null)
            {
                ui.SetParent(_uiRoot.transform);
            }

            _uiDic[inUIKey] = ui;
            ui.OnCreate();
        }

        _showUIList.Remove(ui);
        _showUIList.Add(ui);
        ui.SetActive(true);
        ui.OnInit();

        return ui as T;
    }

    /// <summary>
    /// Only a shown UI is given; a hidden or never made one gives null.
    /// </summary>
    public T GetUI<T>(eUIKey inUIKey) where T : cUIBase
    {
        cUIBase ui = null;
        if (_uiDic.TryGetValue(inUIKey, out ui) == false || ui == null)
        {
            return null;
        }

        if (_showUIList.Contains(ui) == false)
        {
            return null;
        }

        return ui as T;
    }

    public void RemoveUI(eUIKey inUIKey)
    {
        cUIBase ui = null;
        if (_uiDic.TryGetValue(inUIKey, out ui))
        {
            RemoveUI(ui);
        }
    }

    /// <summary>
    /// Hides a shown UI after its OnRemove; it leaves the shown list first, so a RemoveUI made
    /// again from inside OnRemove does nothing.
    /// </summary>
    public void RemoveUI(cUIBase inUI)
    {
        if (inUI == null || _showUIList.Remove(inUI) == false)
        {
            return;
        }

        inUI.OnRemove();
        inUI.SetActive(false);
    }

    /// <summary>
    /// Closes the newest shown sub UI and says whether there was one.
    /// </summary>
    public bool RemoveOrder()
    {
        for (int i = _showUIList.Count - 1; i >= 0; --i)
        {
            if (_showUIList[i] != null && _showUIList[i].UIType == eUI_TYPE.SUB)
            {
                RemoveUI(_showUIList[i]);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when the screen position is over a UI widget.
    /// </summary>
    public bool IsUIRaycast(Vector3 inPosition)
    {
        return UICamera.Raycast(inPosition);
    }

    #endregion

    #region LifeCycle

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _uiDic.Clear();
        _showUIList.Clear();
    }

    #endregion
}
