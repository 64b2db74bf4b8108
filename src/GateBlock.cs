using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gate showing the level it leads to.
/// </summary>
public class GateBlock : MonoBehaviour
{
    [SerializeField]
    private Text _levelText;

    public void Restore()
    {
        gameObject.SetActive(true);
    }

    public void SetLevel(int pLevel)
    {
        _levelText.text = pLevel.ToString();
    }
}
