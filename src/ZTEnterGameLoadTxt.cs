/*
 * Loads the enter-game text once for the saved language, with English used for anything but
 * Korean, splits it into lines on newline and serves the lines by index.
 */
using UnityEngine;
using System;

public class ZTEnterGameLoadTxt : DHLoadTextBase { 	
	
 	protected override void OnLoad() 
	{
		if( stringList.Length > 0)
			return;
		
		m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt( "language", 0 );
		switch( m_SystemLanguage )
		{
			case SystemLanguage.Korean :
				_txtFile = (TextAsset)Resources.Load("Language/EnterGame_Korean");
			break;
			case SystemLanguage.English :
				_txtFile = (TextAsset)Resources.Load("Language/EnterGame_English");
			break;
			default:
				_txtFile = (TextAsset)Resources.Load("Language/EnterGame_English");
				break;			
		}
		
		fileFullPath = _txtFile.text;
		nCount = 0;
		stringList = fileFullPath.Split('\n');
		Resources.UnloadAsset(_txtFile);	// Resouce Load to Resources.UnloadAsset
		
	}
	
	/// <summary>
	/// Loads on first use; an index past the line count throws.
	/// </summary>
	public string GetList(int InTex)
	{
		if( stringList.Length <= 0)
		{
			OnLoad();
		}
		
		return stringList[InTex]; 
	}
	
	
	 
}
