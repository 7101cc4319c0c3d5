/*
 * Loads the csv/CSVZombieInfo text asset from Resources on construction. It parses the asset with
 * a tab-separated DHCSVParser into rows of level, moving speed, damage value, needed coin and
 * stage level. Header names go into strInfo_Col, and rows are read through the indexer starting at
 * 1.
 */
using UnityEngine;



public class CSVZombieInfoTable
{
	public int Info_Row;
	public int Info_Col;
	public string[] strInfo_Col;
	public bool isregister = false;
	private  tagPlayerRow[] 		data;

	// constructor
	public CSVZombieInfoTable() {
	string filepath = "csv/CSVZombieInfo";
		TextAsset playerInfo_asset = (TextAsset)Resources.Load(filepath, typeof(TextAsset));

		register (playerInfo_asset.text);
	}
	
	
	public   tagPlayerRow this[int in_Index]
    {
        get {

            // Row 0 is never filled, because the header occupies that line. Index 0 or one past
            // the end logs an error and calls Debug.Break before the array read.
            if( in_Index <= 0 || data.Length <= in_Index)
            {
                Debug.LogError("CSVZombieInfo" + in_Index);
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

		data = new tagPlayerRow[Info_Row];
		strInfo_Col = new string[Info_Col];
		
		//읽어 들이기 시작
		for (int i = 0; i < Info_Col; i++)
		{
			strInfo_Col[i] = m_pFileLoad.getTok(0);
            // Each token read is followed by a discarded getTok(0), so fields must be read in the
            // file's column order.
            m_pFileLoad.getTok(0);
		}
		
		// Starting at 1 keeps each data index equal to its line in the file. BrickElement indexes
		// this table with the damage level.
		for (int iRow=1; iRow<Info_Row; iRow++)
		{
			data[iRow].iLevel			= int.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
            data[iRow].FMovingSpeed		= float.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
            data[iRow].DmgValue			= float.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
            data[iRow].iNeedCoin		= int.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
            data[iRow].iLvStage			= int.Parse(m_pFileLoad.getTok(0));
            m_pFileLoad.getTok(0);
        }
	}

}
