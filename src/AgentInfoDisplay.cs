using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a child of a character and shows that character's health as a percentage.
/// </summary>
public class AgentInfoDisplay : MonoBehaviour
{
    [SerializeField]
    private Text hpText;

    public void UpdateHP()
    {
        CharacterNavAgent agent = gameObject.GetComponentInParent<CharacterNavAgent>();
        hpText.text = Mathf.CeilToInt(agent.GetHealthPercentage() * 100f) + "%";
    }
}
