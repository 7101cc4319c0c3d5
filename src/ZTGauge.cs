using UnityEngine;

/// <summary>
/// HP bar shown over a pressed brick. BrickElement sets the bar and the "hp/total" text.
/// </summary>
public class ZTGauge : MonoBehaviour
{
	public UISlider m_uiSlide;
	public UILabel m_HpTotal;
}
