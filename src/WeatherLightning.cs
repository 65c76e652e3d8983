/*
 * Runs a repeating lightning cycle on the skybox tint, the cloud tint and a light found by name.
 * Each cycle draws a random interval and flash duration, and timer counts down from interval. For
 * the first duration seconds, sky, clouds and light fade linearly from maximum to minimum and then
 * hold at minimum. When timer reaches zero a thunder sound plays and a new cycle begins.
 */
using UnityEngine;
using System;

public class WeatherLightning : MonoBehaviour
{
	private const float SKY_MAX = 1f;
	private const float SKY_MIN = 0.15f;
	private const float CLOUD_MAX = 1f;
	private const float CLOUD_MIN = 0.046875f;
	private const float LIGHT_MAX = 2f;
	private const float LIGHT_MIN = 0.1f;

	public Material skyboxMaterial;
	public Material cloudMaterial;
	
	private Light sunLight;
	private float interval;
	private float duration;
	private float timer;
	
	// Use this for initialization
	void Start ()
	{
		setTime(true);
		RenderSettings.skybox = skyboxMaterial;
		skyboxMaterial.SetColor("_Tint", new Color(SKY_MIN, SKY_MIN, SKY_MIN, 0.5f));
		cloudMaterial.SetColor("_TintColor", new Color(CLOUD_MIN, CLOUD_MIN, CLOUD_MIN, 0.5f));
		sunLight = GameObject.Find("Sun5").GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			if (timer > interval - duration)
			{
				// Example with interval 6 and duration 2: at timer 6 the factor is 2 and sky is
				// 1.0, at timer 5 it is 0.575, and at timer 4 it reaches 0.15.
				float skyColor = (timer - interval + duration) * (SKY_MAX - SKY_MIN) / duration + SKY_MIN;
				skyboxMaterial.SetColor("_Tint", new Color(skyColor, skyColor, skyColor, 0.5f));
				float cloudColor = (timer - interval + duration) * (CLOUD_MAX - CLOUD_MIN) / duration + CLOUD_MIN;
				cloudMaterial.SetColor("_TintColor", new Color(cloudColor, cloudColor, cloudColor, 0.5f));
				sunLight.intensity = (timer - interval + duration) * (LIGHT_MAX - LIGHT_MIN) / duration + LIGHT_MIN;
			}
			else
			{
				skyboxMaterial.SetColor("_Tint", new Color(SKY_MIN, SKY_MIN, SKY_MIN, 0.5f));
				cloudMaterial.SetColor("_TintColor", new Color(CLOUD_MIN, CLOUD_MIN, CLOUD_MIN, 0.5f));
				sunLight.intensity = LIGHT_MIN;
			}
		}
		else
		{
			setTime(false);
			NGUITools.PlaySound(GameManager.Instance.thunderLightning);
		}
	}

	private void setTime(bool isStart)
	{
		interval = UnityEngine.Random.Range(4f, 8f);
		duration = UnityEngine.Random.Range(1.6f, 2.4f);
		// Starting at interval - duration skips the opening flash, so the first cycle is only a
		// dark wait.
		timer = isStart ? interval - duration : interval;
	}
}
