/*
 * Finds the CanvasUI panels once SceneLoader reports that all scenes are loaded, shows those named
 * in _visibleOnStart in list order, and then raises OnAllUILoaded. Panels are addressed by
 * GameObject name, and Start publishes the instance through the static Instance property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CanvasUIManager : MonoBehaviour
{
    [SerializeField] List<string> _visibleOnStart;
    
    private static CanvasUIManager _instance = null;
    public static CanvasUIManager Instance { get { return _instance; } }
    
    List<CanvasUI> _canvasUIs;
    [SerializeField]
    private SceneLoader _sceneLoader;

    CanvasUI _currentUI;

    public System.Action OnAllUILoaded;

    // Use this for initialization
    void Start() {
        _instance = this;
        // LoadUIs runs only if this subscription exists before the loader raises its event.
        this._sceneLoader.OnAllScenesLoaded += LoadUIs;
    }

    internal CanvasUI GetUI(string pUIName)
    {
        // Matches the GameObject name; when names are duplicated, List.Find returns the first
        // match.
        CanvasUI canvasUI = this._canvasUIs.Find((obj) => obj.name == pUIName);
        if (canvasUI == null)
        {
            Debug.LogError("Found no UI with name " + pUIName);
        }

        return canvasUI;
    }

    void LoadUIs()
    {
        // FindObjectsOfType returns only components on active objects. _canvasUIs stays null until
        // this runs, so lookups depend on it having run first.
        _canvasUIs = FindObjectsOfType<CanvasUI>().ToList();

        foreach (string visibleStart in this._visibleOnStart)
        {
            ShowUI(visibleStart);
        }

        if (OnAllUILoaded != null)
            OnAllUILoaded();
    }

    public CanvasUI ShowUI(string pUIName)
    {
        CanvasUI ui = _canvasUIs.Find((obj) => obj.name == pUIName);
        if (ui == null)
        {
            Debug.Log("No such ui found: " + pUIName);
            // An unknown name leaves _currentUI unchanged and returns the previously shown panel,
            // which may be null.
            return _currentUI;
        }
        // Showing a panel does not hide the others; _currentUI only records the last one shown.
        _currentUI = ui;
        _currentUI.Show();
        return _currentUI;
    }

    public void HideUI(string pMenu)
    {
        CanvasUI ui = _canvasUIs.Find((obj) => obj.name == pMenu);
        ui.Hide();
    }
}
