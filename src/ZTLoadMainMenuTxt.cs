/*
 * Loads main-menu strings the same way: it picks the Korean or English asset by the saved language
 * (English by default) and splits it into lines once. GetList returns the line whose index is the
 * eTXT_MAINMENU value.
 */
using UnityEngine;
using System;

public class ZTLoadMainMenuTxt : DHLoadTextBase
{
	protected override void OnLoad()
	{
		if(stringList.Length>0)
			return;
		
		m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt("language");
		
		switch(m_SystemLanguage)
		{
		case SystemLanguage.Korean:
			_txtFile = (TextAsset)Resources.Load("Language/MainMenu_Korean");
			break;
		case SystemLanguage.English:
			_txtFile = (TextAsset)Resources.Load("Language/MainMenu_English");
			break;
		default:
			_txtFile = (TextAsset)Resources.Load("Language/MainMenu_English");
			break;
		}
		
		fileFullPath = _txtFile.text;
		
		nCount = 0;
		stringList = fileFullPath.Split('\n');	

		Resources.UnloadAsset(_txtFile);
	}
	
	public override string GetList( eTXT_MAINMENU InTex)
	{
		// The list is loaded on the first request if it is still empty.
		if(stringList.Length <= 0)
			OnLoad();
		
		return stringList[(int)InTex];
	}
}
