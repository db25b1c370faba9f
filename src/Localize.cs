/*
 * Holds the language, distance unit and currency settings. Start runs only once: it picks Spanish
 * when the system language is Spanish and English otherwise, then reads units and currency as
 * integers from an Android Java object.
 */
using UnityEngine;

public static class Localize {
	
	private static bool init = false;
	
	private static AndroidJavaObject countrySettings;
	
	public static LANGUAGE language = LANGUAGE.English;
	public static METRIC metric = METRIC.yard;
	public static CURRENCY currency = CURRENCY.USD;
	
	public static string getMetric()
	{
		return metric == METRIC.yard ? "y" : "m";
	}
	
	public static void Start()
	{
		
		if(init)
			return;
		
		language = Application.systemLanguage == SystemLanguage.Spanish ? 
								LANGUAGE.Spanish:LANGUAGE.English;
		
		countrySettings = new AndroidJavaObject("com.brilevan.android.javaplugins.CountrySettings");
		metric = (METRIC) countrySettings.Call<int>("getUnits");
		currency = (CURRENCY) countrySettings.Call<int>("getCurrency");
		
		init = true;
	}
}
