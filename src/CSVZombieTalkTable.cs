/*
 * Loads the csv/CSVZombieTalk asset on construction and parses tab-separated rows of level plus
 * Korean and English text. The text fields are kept as strings without conversion, and rows are
 * read through a 1-based indexer.
 */
using UnityEngine;



public class CSVZombieTalkTable
{
	public int Info_Row;
	public int Info_Col;
	public string[] strInfo_Col;
	public bool isregister = false;
	private  tagPlayerTalkRow[] data;

	// constructor
	public CSVZombieTalkTable() {
		string filepath = "csv/CSVZombieTalk"; 
		TextAsset playerInfo_asset = (TextAsset)Resources.Load(filepath, typeof(TextAsset));

		register (playerInfo_asset.text);
	}
	
	
	public   tagPlayerTalkRow this[int in_Index]
    {
        get {

            // Index 0 maps to the header line, so it and out-of-range values log an error and call
            // Debug.Break.
            if( in_Index <= 0 || data.Length <= in_Index)
            {
                Debug.LogError("CSVZombieTalkTable" + in_Index);
                Debug.Break();   
            }
             
            return data[in_Index];}
    }
	

	public void register(string in_LoadData)
	{
		DHCSVParser	m_pFileLoad = new DHCSVParser('\t');
		m_pFileLoad.readTextString(in_LoadData);
		bool bResult;
		bResult = m_pFileLoad.getFileRowCol(ref Info_Row, ref Info_Col);
		if (bResult == false)
		{
			return;
		}

		isregister = true;

		data = new tagPlayerTalkRow[Info_Row];
		strInfo_Col = new string[Info_Col];
		
		//읽어 들이기 시작
		for (int i = 0; i < Info_Col; i++)
		{
			strInfo_Col[i] = m_pFileLoad.getTok(0);
            m_pFileLoad.getTok(0);
		}
		
		for (int iRow=1; iRow<Info_Row; iRow++)
		{
			data[iRow].iLevel		= int.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
            // Text columns follow the same read-then-discard token pattern as the numeric ones.
            data[iRow].strKorea		= m_pFileLoad.getTok(0);
            m_pFileLoad.getTok(0);
            data[iRow].strEnglish	= m_pFileLoad.getTok(0);
            m_pFileLoad.getTok(0);
        }
	}

}
