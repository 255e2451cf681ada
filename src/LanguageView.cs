/*
 * Scene component whose only field is a language setting, set to EN by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageView : MonoBehaviour
{
	
	public LangType MyLangToBuild = LangType.EN;
	
}
