/*
 * Serializable player settings for input, camera, music, sound effects and quality. Each starts at
 * its enum's default value.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingsData
{
	public InputMode 				inputMode;
	public CameraMode 				cameraMode;
	public AudioMode 				musicMode;
	public AudioMode 				sfxsMode;
	public QualityLevel				qualityLevel;

    public SettingsData() {  }
}
