using System.Collections.Generic;

//===============
// CSV 파서
//===============

/// <summary>
/// Splits a separated text into a stream of tokens read one at a time with getTok. Every field
/// is followed by one separator token: the separator char between fields, "\n" after the last
/// field of a line. '\r' is ignored and empty lines are skipped.
/// </summary>
public class DHCSVParser
{
	private char m_cSeparator;
	private List<string> m_listTok = new List<string>();
	private int m_iTokIndex;
	private int m_iRow;
	private int m_iCol;

	public DHCSVParser(char InSeparator)
	{
		m_cSeparator = InSeparator;
	}

	public void readTextString(string InText)
	{
		m_listTok.Clear();
		m_iTokIndex = 0;
		m_iRow = 0;
		m_iCol = 0;

		if (string.IsNullOrEmpty(InText))
			return;

		string[] lines = InText.Replace("\r", "").Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Length == 0)
				continue;

			string[] fields = lines[i].Split(m_cSeparator);
			// Columns are counted on the first line (the header).
			if (m_iRow == 0)
				m_iCol = fields.Length;
			m_iRow++;

			for (int j = 0; j < fields.Length; j++)
			{
				m_listTok.Add(fields[j]);
				m_listTok.Add(j < fields.Length - 1 ? m_cSeparator.ToString() : "\n");
			}
		}
	}

	/// <summary>
	/// Row = number of lines, col = fields of the first line. False when the text had no line.
	/// </summary>
	public bool getFileRowCol(ref int InRow, ref int InCol)
	{
		if (m_iRow <= 0)
			return false;

		InRow = m_iRow;
		InCol = m_iCol;
		return true;
	}

	/// <summary>
	/// Returns the next token, or null past the end. The callers always pass 0; the argument is
	/// not used.
	/// </summary>
	public string getTok(int InType)
	{
		if (m_iTokIndex >= m_listTok.Count)
			return null;

		return m_listTok[m_iTokIndex++];
	}
}
