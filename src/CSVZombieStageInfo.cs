/*
 * Loads the csv/CSVZombieStageInfo asset on construction and parses its tab-separated rows into
 * level, stage speed and brick HP. Rows are reached through a 1-based indexer, and header names
 * are stored in strInfo_Col.
 */
using UnityEngine;



public class CSVZombieStageInfo
{
	public int Info_Row;
	public int Info_Col;
	public string[] strInfo_Col;
	public bool isregister = false;
	private  tagPlayerStageRow[] data;

	// constructor
	public CSVZombieStageInfo() {
		string filepath = "csv/CSVZombieStageInfo"; 
		TextAsset playerInfo_asset = (TextAsset)Resources.Load(filepath, typeof(TextAsset));

		register (playerInfo_asset.text);
	}
	
	
	public   tagPlayerStageRow this[int in_Index]
    {
        get {

            // Row 0 stays empty for the header. Indices 0 or past the end log an error and call
            // Debug.Break.
            if( in_Index <= 0 || data.Length <= in_Index)
            {
                Debug.LogError("CSVZombieStageInfo" + in_Index);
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

		data = new tagPlayerStageRow[Info_Row];
		strInfo_Col = new string[Info_Col];
		
		//읽어 들이기 시작
		for (int i = 0; i < Info_Col; i++)
		{
			strInfo_Col[i] = m_pFileLoad.getTok(0);
            m_pFileLoad.getTok(0);
		}
		
		for (int iRow=1; iRow<Info_Row; iRow++)
		{
			data[iRow].iLevel				= int.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
			data[iRow].fStageSpeedLV		= float.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
			// Parsed as int, then read as float by BrickElement for base and multiplied brick HP.
			data[iRow].StageBrickHPLV		= int.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
        }
	}

}
