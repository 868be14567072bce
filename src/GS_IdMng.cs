/*
 * Hands out integer IDs, reusing returned ones first in the order they came back; otherwise a new
 * ID is issued.
 */
using System.Collections.Generic;

public class GS_IdMng
{
	//	登録済みＩＤリスト
	private List<int>	listEntry;
	public List<int>	Entry		{ get { return listEntry; } }
	//	未使用ＩＤリスト
	private List<int>	listEmpty;
	
	public GS_IdMng()
	{
		listEntry = new List<int>();
		listEmpty = new List<int>();
	}

	~GS_IdMng()
	{
		listEntry.Clear();
		listEntry = null;

		listEmpty.Clear();
		listEmpty = null;
	}
	
	//--------------------------
	//	ＩＤ取得
	//--------------------------
	public int	createId()
	{
		int	nRetId;
		if ( 0 == listEmpty.Count )
		{
			// With 0, 1 and 2 issued and none returned, Count is 3, so 3 is issued next.
			nRetId = listEntry.Count;
		}
		else
		{
			nRetId = listEmpty[0];
			listEmpty.RemoveAt(0);
		}
		listEntry.Add( nRetId );
		return nRetId;
	}

	//--------------------------
	//	ＩＤ返却
	//--------------------------
	public void	removeId( int nId )
	{
		listEntry.Remove(nId);
		listEmpty.Add(nId);
	}
}
