/*
 * Loads item-shop strings for the language saved in the "language" pref. The Korean file is used
 * for Korean, and the English file for English or any other language. The asset is split into one
 * entry per line. OnLoad loads only while the list is empty, OnUpdateLoad always reloads, and
 * GetList indexes the lines by enum value.
 */
using UnityEngine;
using System;

public class ZTLoadItemShopTxt : DHLoadTextBase
{
	
	protected override void OnLoad()
	{
		// A nonzero length means the list is already loaded. Length is read directly, so
		// stringList must be non-null on entry.
		if(stringList.Length>0)
			return;

		m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt("language");

		switch(m_SystemLanguage)
		{
		case SystemLanguage.Korean:
			_txtFile = (TextAsset)Resources.Load("Language/ItemShop_Korean");
			break;
		case SystemLanguage.English:
			_txtFile = (TextAsset)Resources.Load("Language/ItemShop_English");
			break;
		default:
			_txtFile = (TextAsset)Resources.Load("Language/ItemShop_English");
			break;
		}

		fileFullPath = _txtFile.text;
		
		nCount = 0;
		// Splitting only on '\n' leaves any '\r' at the end of each line, and a trailing newline
		// produces an empty last entry.
		stringList = fileFullPath.Split('\n');

		// The asset can be unloaded here because its text has already been copied and split into
		// stringList.
		Resources.UnloadAsset(_txtFile);
	}

	public override void OnUpdateLoad()
	{
		if(stringList.Length>0)
		{
			stringList = null;
		}
		
		m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt("language");
		
		switch(m_SystemLanguage)
		{
		case SystemLanguage.Korean:
			_txtFile = (TextAsset)Resources.Load("Language/ItemShop_Korean");
			break;
		case SystemLanguage.English:
			_txtFile = (TextAsset)Resources.Load("Language/ItemShop_English");
			break;
		default:
			_txtFile = (TextAsset)Resources.Load("Language/ItemShop_English");
			break;
		}
		
		fileFullPath = _txtFile.text;
		
		nCount = 0;
		stringList = fileFullPath.Split('\n');	
		
		Resources.UnloadAsset(_txtFile);
	}
	
	
	public virtual string GetList( eTXT_ItemShop InTex)
	{
		if(stringList.Length <= 0)
			OnLoad();
		// The enum value is the zero-based line number, so a value past the last line throws
		// IndexOutOfRangeException.
		return stringList[(int)InTex];
	}
}
