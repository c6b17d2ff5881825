/*
 * Loads a language's strings from an XML text asset in Resources and looks them up by tag name.
 * setLanguage rebuilds the whole table, and each opening tag inside the resources element becomes
 * a key holding its content.
 */
using UnityEngine;
using System.Collections;
using System;

public class Lang
{
	private Hashtable Strings;
	public Lang(string language)
	{
		setLanguage(language);
	}
	public void setLanguage(string language)
	{
		// The name is lowercased and trimmed, so "EN " and "en" load the same asset.
		TextAsset languageSource = (TextAsset) Resources.Load ("Language/" + language.ToLower ().Trim() + "/resources", typeof(TextAsset));
		Strings = new Hashtable ();

		TinyXmlReader xmlReader = new TinyXmlReader (languageSource.text);
		while (xmlReader.Read()) {
			if (xmlReader.tagName == "resources" && xmlReader.isOpeningTag) {
				while (xmlReader.Read ("resources")) {
					if (xmlReader.isOpeningTag) {
						// Hashtable.Add throws on a duplicate key, so a tag repeated in the file
						// stops loading.
						Strings.Add (xmlReader.tagName, xmlReader.content);
					}
				}
			}
		}
	}
	
	public string getString(string name){
		// A missing key logs an error and returns an empty string instead of throwing.
		if(!Strings.ContainsKey(name)){
			Debug.LogError("The specified string does not exist: " + name);
			return string.Empty;
		}
		return (string)Strings[name];
	}
}
