/*
 * Test driver for the objectives animation and the counting readout on GameDataUI. At start it
 * counts up by one increment. Each Space press shows the objectives of CurrentLevel and counts one
 * increment higher.
 */
using UnityEngine;

public class ObjectivesAnimatorTester : MonoBehaviour
{
    [SerializeField]
    private LevelConfigScriptableObject _objectiveConfig = null;

    [SerializeField]
    private ObjectivesAnimator _objectivesAnimator = null;

    [SerializeField]
    private GameDataUI _gameDataUI = null;

    [SerializeField]
    private Camera _camera = null;

    [SerializeField]
    private float _duration;

    public int CurrentValue = 0;
    public int CurrentLevel = 1;
    public int increment = 5;

    void Start()
    {
        _gameDataUI.Show();
        _camera.clearFlags = CameraClearFlags.Skybox;
        // With increment 5 the counter targets 5 at start, then 10, 15 and so on per press, each
        // over _duration seconds.
        CurrentValue += increment;
        _gameDataUI.TestCountTo(CurrentValue, _duration);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ShowObjectives();
            CurrentValue += increment;
            _gameDataUI.TestCountTo(CurrentValue, _duration);
        }
    }

    private void ShowObjectives()
    {
        var levelConfig = _objectiveConfig.GetLevelConfig(CurrentLevel);
        _objectivesAnimator.Show(levelConfig.Objectives, null);
    }
}
