/*
 * Loads the in-game text for the language stored under "language", with English as the default,
 * and splits it into lines, so GetList returns the line at the index of the eTXT_InGame value.
 */
using UnityEngine;

public class ZTInGameTxt : DHLoadTextBase 
{                                   
	//--------
	// onLoad
	//--------
	protected override void OnLoad ()
	{
		if( stringList.Length > 0 ) return;

		m_SystemLanguage = (SystemLanguage)TPlayerPrefs.GetInt("language");
		switch( m_SystemLanguage)
		{
		case SystemLanguage.Korean :
			_txtFile = Resources.Load("Language/InGame_Korean") as TextAsset;
			break;
		case SystemLanguage.English :
			_txtFile = Resources.Load("Language/InGame_English") as TextAsset;
			break;
		default :
			_txtFile = Resources.Load("Language/InGame_English") as TextAsset;
			break;
		}
	    fileFullPath = _txtFile.text;
		nCount = 0;
		// The split is on '\n' only, so files with CRLF line ends keep a trailing '\r' on each
		// line.
		stringList = fileFullPath.Split(new char[] {'\n'});

		Resources.UnloadAsset(_txtFile); 
	}
    public virtual string GetList( eTXT_InGame InTex )
	{
		if( stringList.Length <= 0 ) OnLoad();

		return stringList[(int)(InTex)];
	}
}
