/*
 * Shows the settings UI a tenth of a second after the scene starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsTester : MonoBehaviour
{
	public SettingsUI _settingsUI;

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(0.1f);
		_settingsUI.Show();
	}
}
