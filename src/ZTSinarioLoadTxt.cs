/*
 * Loads scenario lines for the saved language (Korean, or English otherwise) from a Resources text
 * asset split on '\n'. It loads only while the list is empty, and GetList returns the line at the
 * index of the eTXT_SINARIO value.
 */
using UnityEngine;
using System;

public class ZTSinarioLoadTxt : DHLoadTextBase
{
	protected override void OnLoad()
	{
		if(stringList.Length>0)
			return;
					
		m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt("language");

		switch(m_SystemLanguage)
		{
		case SystemLanguage.Korean:
			_txtFile = (TextAsset)Resources.Load("Language/Sinario_Korean");
			break;
		case SystemLanguage.English:
			_txtFile = (TextAsset)Resources.Load("Language/Sinario_English");
			break;
		default:
			_txtFile = (TextAsset)Resources.Load("Language/Sinario_English");
			break;
		}

		fileFullPath = _txtFile.text;

		nCount = 0;
		stringList = fileFullPath.Split('\n');	
		
		Resources.UnloadAsset(_txtFile);
	}
	
	public override string GetList( eTXT_SINARIO InTex)
	{
		if(stringList.Length <= 0)
			OnLoad();
		
		// An enum value at or beyond the line count throws IndexOutOfRangeException.
		return stringList[(int)InTex];
	}
}
