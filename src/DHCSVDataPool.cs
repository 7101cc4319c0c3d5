/*
 * Holds the three CSV tables, which stay null until LoadCSV constructs them. Each constructor
 * parses its Resources asset at once, and the global pool exposes the tables through read-only
 * properties.
 */
using UnityEngine;

//모든 CSV 파일들을 데이터로 취급해서 일괄적으로 처리 하도록 하는 클래스 

public class DHCSVDataPool
{
	private CSVZombieInfoTable 		m_ZombieInfoTable = null;
	private CSVZombieTalkTable 		m_ZombietalkTable = null;
    //스테이지 
    private CSVZombieStageInfo      m_ZombieStageInfo = null;

    public CSVZombieStageInfo       ZombieStageInfo
    {
        get { return m_ZombieStageInfo;}
    }

	public CSVZombieInfoTable ZombieInfoTable
    {
        get { return m_ZombieInfoTable;}
    }

    public CSVZombieTalkTable ZombieTalkTable
    {
        get { return m_ZombietalkTable;}
    }

	public void LoadCSV(){
        // All loading happens here, in stage, info, talk order.
        m_ZombieStageInfo = new CSVZombieStageInfo();
        m_ZombieInfoTable = new CSVZombieInfoTable();
        m_ZombietalkTable = new CSVZombieTalkTable();        
    }

    public DHCSVDataPool()
    {

    }
}
