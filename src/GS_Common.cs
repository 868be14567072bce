using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Rendering;
using TMPro;
using System.Linq;
using System.Text;
using UnityEngine.UI;
using System.Security.Cryptography;
using UnityEngine.Video;
using System.Runtime.Serialization.Formatters.Binary;
using RTLTMPro;

public static class GS_Binary
{
	public static byte[]	_convertBinary( params object[] args )
	{
		byte[] data;
		using ( var ms = new MemoryStream(8192) )
		{
			var bw = new BinaryWriter( ms );

			for ( int i = 0; i < args.Length; i++ )
			{
				var type = args[i].GetType();
				if ( type == typeof(int) )    { bw.Write( (int)args[i] ); }
				else if ( type == typeof(short) )    { bw.Write( (short)args[i] ); }
				else if ( type == typeof(ushort) )    { bw.Write( (ushort)args[i] ); }
				else if ( type == typeof(bool) )   { bw.Write( (bool)args[i] ); }
				else if ( type == typeof(float) )  { bw.Write( (float)args[i] ); }
				else if ( type == typeof(string) ) { bw.Write( (string)args[i] ); }
				else if ( type == typeof(byte) ) { bw.Write( (byte)args[i] ); }
				else if ( type == typeof(byte[]) ) { bw.Write( (byte[])args[i] ); }
			}

			ms.Close();
			data = ms.GetBuffer();
		}
		return data;
	}
	
	public static object	_convertSaveData_dic<T>(byte[] data, string sKey) where T : new ()
	{
		if ( data == null || data.Length == 0 ) return null;

		object	retData;
		using ( var ms = new MemoryStream(data) )
		{
			var br = new BinaryReader(ms);
			br.ReadByte();
			string sData = br.ReadString();
			retData = GameMaster.convartClassDic_fromString<T>( sData, sKey );
		}

		return retData;
	}
	
	public static List<T>	_convertSaveData_list<T>(byte[] data) where T : new ()
	{
		if ( data == null || data.Length == 0 ) return null;

		List<T>	retData;
		using ( var ms = new MemoryStream(data) )
		{
			var br = new BinaryReader(ms);
			br.ReadByte();
			string sData = br.ReadString();
			retData = GameMaster.convartClass_fromString<T>( sData, null, GameMaster.E_CONDITION.AND );
		}

		return retData;
	}
}

public static class GS_FileMng
{
	private static bool ENCRYPT_LOCALDATA_FILE = true;
	private static Encoding	FILE_ENCODE = Encoding.UTF8;
    public enum E_CONDITION
    {
        AND,
        OR
    }

    private static string _getLocalFilePath<T>( string prefix = "" )
    {
        return _getLocalFilePath( typeof(T), prefix );
    }
    private static string _getLocalFilePath( Type typeData, string prefix )
    {
        return _getLocalFilePath(
            GS_Def.LOCAL_SAVEPOINT_DIR,
            typeData.Name,
            prefix
        );
    }
    private static string _getLocalFilePath( string sPath, string sName, string prefix )
    {
		if ( ENCRYPT_LOCALDATA_FILE )
		{
	        return sPath + System.Convert.ToBase64String( System.Text.Encoding.UTF8.GetBytes( sName + prefix ) );
		}
		else
		{
	        return sPath + sName + prefix;
		}
    }

	/**
	 *	Save local data as List.
	 */
    public static bool saveData_local<T>( T data, string prefix = "" ) where T : new()
    {
		List<T> listData = new List<T>();
		listData.Add( data );
        return GS_FileMng.saveData_local( listData, prefix );
    }
    public static bool saveData_local<T>( List<T> listData, string prefix = "" ) where T : new()
    {
        return GS_FileMng.saveData(
            listData,                       //  Save data
            GS_Def.LOCAL_SAVEPOINT_DIR,
            typeof(T).Name,                             //  Save target file name.
            prefix          //  Additional string this function is adding from the end
        );
    }
	public static bool saveData_local<T>( List<T> listData, string sName, string prefix = "" ) where T : new()
	{
        return GS_FileMng.saveData(
            listData,                       //  Save data
            GS_Def.LOCAL_SAVEPOINT_DIR,
			sName,                             //  Save target file name.
            prefix          //  Additional string this function is adding from the end
        );
	}
	public static bool saveData<T>( List<T> listData, string sPath, string sName, string prefix = "" ) where T : new()
    {
        //  Check save data
        if ( listData == null ) return false;
        int i, j;

        //  Create this application's directory if it does not exist yet
        if ( ! System.IO.Directory.Exists( GS_Def.LOCAL_SAVEPOINT_DIR ) )
        {
            try
            {
                System.IO.Directory.CreateDirectory( GS_Def.LOCAL_SAVEPOINT_DIR );
            }
            catch ( System.Exception e )
            {
                Debug.Log( "ディレクトリ生成エラー : " + e.Message );
            }
        }
        
        //  Convert data into tab separated format
        StringBuilder sbData = new StringBuilder();
        PropertyInfo[] aPropInfo = typeof(T).GetProperties();
        object propValue = null;
        for ( i = 0; i < aPropInfo.Length; i++ )
        {
            //  Loop for header line to make a tab before properties
            if ( 0 < sbData.Length )
            {
                sbData.Append( '\t' );
            }
            sbData.Append( aPropInfo[i].Name );
        }
        for ( i = 0; i < listData.Count; i++ )
        {
            //  Return make loop to properties
            sbData.Append( '\n' );

            if ( listData[i] != null )
            {
                for ( j = 0; j < aPropInfo.Length; j++ )
                {
                    //  Loop to make a tab before properties
                    if ( 0 < j )
                    {
                        sbData.Append( '\t' );
                    }
                    propValue = aPropInfo[j].GetValue( listData[i], null );
                    if ( propValue != null )
                    {
						sbData.Append( propValue.ToString().Replace( "\r", "\\r")
															.Replace( "\n", "\\n") );    
                    }
                }
            }
        }

        //  Output file
        using ( StreamWriter sw = new StreamWriter(
                _getLocalFilePath( sPath, sName, prefix ),   //  File path
                false,                                  //  Append flag
				GS_FileMng.FILE_ENCODE								//  Character code
            ))     
        {
            try
            {
				string	sWrite = sbData.ToString();
				if ( ENCRYPT_LOCALDATA_FILE )
				{
					EncryptDecrypt256	enc = new EncryptDecrypt256();
					sWrite = enc.EncryptRJ256( sWrite );
				}
                sw.Write( sWrite );    //  Write the string to the file
                sw.Close();    
            }
            catch ( System.Exception _ex )
            {
                Debug.Log( "ローカルデータ保存エラー : " + _ex.Message );
                return false;
            }
        }
        
        return true;
    }

	/**
	 *	Save local Dictionary.
	 */
    public static bool saveData<T>( Dictionary<string, T> dicData, string prefix = "" ) where T : new()
    {
        return GS_FileMng.saveData(
            dicData,                       //  Save data
            typeof(T).Name,                             //  Save target file name.
            prefix          //  Additional string this function is adding from the end
        );
    }
	public static bool saveData<T>( Dictionary<string, T> dicData, string sName, string prefix = "" ) where T : new()
	{
        return GS_FileMng.saveData(
            dicData,                       //  Save data
            GS_Def.LOCAL_SAVEPOINT_DIR,
			sName,                             //  Save target file name.
            prefix          //  Additional string this function is adding from the end
        );
	}
	public static bool saveData<T>( Dictionary<string, T> dicData, string sPath, string sName, string prefix = "" ) where T : new()
    {
        //  Check save data
        if ( dicData == null ) return false;
        int i, j;

        //  Create this application's directory if it does not exist yet
        if ( ! System.IO.Directory.Exists( GS_Def.LOCAL_SAVEPOINT_DIR ) )
        {
            try
            {
                System.IO.Directory.CreateDirectory( GS_Def.LOCAL_SAVEPOINT_DIR );
            }
            catch ( System.Exception e )
            {
                Debug.Log( "ディレクトリ生成エラー : " + e.Message );
            }
        }
        
        //  Convert data into tab separated format
        StringBuilder sbData = new StringBuilder();
        PropertyInfo[] aPropInfo = typeof(T).GetProperties();
        object propValue = null;
		//	1行目をタイトルにする
        for ( i = 0; i < aPropInfo.Length; i++ )
        {
            //  Loop for header line to make a tab before properties
            if ( 0 < sbData.Length )
            {
                sbData.Append( '\t' );
            }
            sbData.Append( aPropInfo[i].Name );
        }
		//	２行目からデータを書き込む
		foreach ( string key in dicData.Keys )
		{
            //  Return make loop to properties
            sbData.Append( '\n' );

            if ( dicData[key] != null )
            {
                for ( j = 0; j < aPropInfo.Length; j++ )
                {
                    //  Loop to make a tab before properties
                    if ( 0 < j )
                    {
                        sbData.Append( '\t' );
                    }
                    propValue = aPropInfo[j].GetValue( dicData[key], null );
                    if ( propValue != null )
                    {
						sbData.Append( propValue.ToString().Replace( "\r", "\\r")
															.Replace( "\n", "\\n") );    
                    }
                }
            }
        }

        //  Output file
        using ( StreamWriter sw = new StreamWriter(
                _getLocalFilePath( sPath, sName, prefix ),   //  File path
                false,                                  //  Append flag
                GS_FileMng.FILE_ENCODE								//  Character code
            ))     
        {
            try
            {
				string	sWrite = sbData.ToString();
				if ( ENCRYPT_LOCALDATA_FILE )
				{
					EncryptDecrypt256	enc = new EncryptDecrypt256();
					sWrite = enc.EncryptRJ256( sWrite );
				}
                sw.Write( sWrite );    //  Write the string to the file
                sw.Close();    
            }
            catch ( System.Exception _ex )
            {
                Debug.Log( "ローカルデータ保存エラー : " + _ex.Message );
                return false;
            }
        }
        
        return true;
    }

	public static bool		saveData_obj( object objData, string sName )
	{
        if ( objData == null ) return false;

    	BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create( GS_Def.LOCAL_SAVEPOINT_DIR + sName + ".bin");
		bf.Serialize( file, objData );
		file.Close();
		return true;
	}
	public static bool		saveData_obj( object objData, string sName, string sPath )
	{
        if ( objData == null ) return false;

    	BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create( sPath + sName + ".bin");
		bf.Serialize( file, objData );
		file.Close();
		return true;
	}
	public static bool		saveData_text( string sData, string sPath, string sName, string prefix = "" )
	{
        //  Check save data
        if ( string.IsNullOrEmpty(sData) ) return false;

        //  Copy data into a string builder
        StringBuilder sbData = new StringBuilder();
        sbData.Append( sData );

        //  Output file
        using ( StreamWriter sw = new StreamWriter(
                _getLocalFilePath( sPath, sName, prefix ),   //  File path
                false,                                  //  Append flag
				GS_FileMng.FILE_ENCODE								//  Character code
            ))     
        {
            try
            {
				string	sWrite = sbData.ToString();
				if ( ENCRYPT_LOCALDATA_FILE )
				{
					EncryptDecrypt256	enc = new EncryptDecrypt256();
					sWrite = enc.EncryptRJ256( sWrite );
				}
                sw.Write( sWrite );    //  Write the string to the file
                sw.Close();    
            }
            catch ( System.Exception _ex )
            {
                Debug.Log( "ローカルデータ保存エラー : " + _ex.Message );
                return false;
            }
        }
        
        return true;
	}
	
    public static List<T> loadData<T>() where T : new()
    {
        return GS_FileMng.loadData<T>( typeof(T).Name );
    }
    public static List<T> loadData<T>( Dictionary<string, object> dicCondition, E_CONDITION eCondition = E_CONDITION.AND ) where T : new()
    {
        return GS_FileMng.loadData<T>( typeof(T).Name, dicCondition, "", eCondition );
    }
    public static List<T> loadData<T>( string sName ) where T : new() 
    {
		return GS_FileMng.loadData<T>(
					GS_Def.LOCAL_SAVEPOINT_DIR,
					sName,
					"",
					null,
					E_CONDITION.AND
				);
    }
    public static List<T> loadData<T>( string sName, Dictionary<string, object> dicCondition, string prefix = "", E_CONDITION eCondition = E_CONDITION.AND ) where T : new()
    {
		return GS_FileMng.loadData<T>(
					GS_Def.LOCAL_SAVEPOINT_DIR,
					sName,
					prefix,
					dicCondition,
					eCondition
				);
    }
	public static List<T> loadData<T>( string sPath, string sName ) where T : new() 
	{
		return GS_FileMng.loadData<T>(
					sPath,
					sName,
					"",
					null,
					E_CONDITION.AND
				);
	}
	public static List<T> loadData<T>( string sPath, string sName, string prefix = "", Dictionary<string, object> dicCondition = null, E_CONDITION eCondition = E_CONDITION.AND ) where T : new()
	{
        //  Check file existed
        string sFilePath = _getLocalFilePath( sPath, sName, prefix );
        if ( File.Exists( sFilePath ) == false ) return null;
        
        //  Read file
        string sLoadData = null;
        using ( StreamReader sr = new StreamReader(
                sFilePath,       //  File path
				GS_FileMng.FILE_ENCODE
            ) )    
        {
            try
            {
                sLoadData = sr.ReadToEnd();         //  Read file contents
                sr.Close();
            }
            catch ( System.Exception _ex )
            {
                Debug.Log( "ローカルデータ読込エラー : " + _ex.Message );
            }
        }
		if ( ENCRYPT_LOCALDATA_FILE )
		{
			EncryptDecrypt256	enc = new EncryptDecrypt256();
			sLoadData = enc.DecryptRJ256( sLoadData );
		}

        //  Remove trailing null characters
        int remove = 0;
        for ( int i = sLoadData.Length - 1; i >= 0; i-- )
		{
			if ( sLoadData[i] == '\0' ) remove++;
			else break;
		}
		if ( 0 < remove ) sLoadData = sLoadData.Remove( sLoadData.Length - remove, remove );

        //  Split read data at line feed codes and substitute row by row.
        string[] lines = sLoadData.Split('\n');
        
        //  Split header row to get property name from values substituted in the beginning
        string[] columns = lines[0].Split('\t');

        //  == A part of information will be excluded from the class members with same properties ==
        //      This time the list to be returned
        List<T> lstRetData = new List<T>();

        //	Prepare temporary data
		PropertyInfo[] aclassProp = typeof(T).GetProperties();
        string[] datas = null;
        T classData = default(T);
        
        //	２行目から設定していく
		for ( int i = 1; i < lines.Length; i++ )
		{
			//  Split the data row into values
			datas = lines[i].Split('\t');

			//  Exclude information about anything not in line with requirements
			if ( dicCondition != null )
			{
				//  Points are given when properties are in line with requirements  // The points of those that become compatible with all conditions will be returned
				int nCompatScore = 0;
				foreach ( string key in dicCondition.Keys )
				{
					for ( int j = 0; j < columns.Length; j++ )
					{
						//  If it is acquired during loop for each condition property and if it matches the conditions, return it by setting it.
						if ( columns[j] == key )            //  Compare with requirements.
						{
							for ( int t = 0; t < aclassProp.Length; t++ )
							{
								//  If System.Reflection.PropertyInfo
								if ( aclassProp[t].Name.CompareTo( columns[j] ) == 0 )
								{
									//  Determine if the type of data to be checked matches
									if ( typeof(int) == aclassProp[t].PropertyType )
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( int.Parse( datas[j] ) == (int)dicCondition[key] ) nCompatScore++;
									}
									else if ( typeof(long) == aclassProp[t].PropertyType )
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( long.Parse( datas[j] ) == (long)dicCondition[key] ) nCompatScore++;
									}
									else if ( typeof(double) == aclassProp[t].PropertyType )
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( double.Parse( datas[j] ) == (double)dicCondition[key] ) nCompatScore++;
									}
									else if ( typeof(float) == aclassProp[t].PropertyType )
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( float.Parse( datas[j] ) == (float)dicCondition[key] ) nCompatScore++;
									}
									//  文字
									else
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( (string)( datas[j].Replace("\\r","\r").Replace("\\n","\n") ) == (string)dicCondition[key] ) nCompatScore++;
									}
								}
							}
						}
					}
				}

				//  Exclude classes that do not meet the conditions
				if ( ( eCondition == E_CONDITION.AND && dicCondition.Keys.Count != nCompatScore ) || ( eCondition == E_CONDITION.OR && 0 == nCompatScore ) ) continue;
			}

			//  ２行目以降を格納し、格納されたデータでリフレクションを生成
			classData = new T();


			//  Loop through all the class members in the property name acquired in columns array
			for ( int j = 0; j < columns.Length; j++ )
			{
				for ( int t = 0; t < aclassProp.Length; t++ )
				{
					//  If property name corresponds to columns array
					if ( aclassProp[t].Name == columns[j] )
					{
						if ( typeof(int) == aclassProp[t].PropertyType )
						{
							aclassProp[t].SetValue( classData, int.Parse(datas[j]), null );
						}
						else if ( typeof(long) == aclassProp[t].PropertyType )
						{
							aclassProp[t].SetValue( classData, long.Parse(datas[j]), null );
						}
						else if ( typeof(double) == aclassProp[t].PropertyType )
						{
							aclassProp[t].SetValue( classData, double.Parse(datas[j]), null );
						}
						else if ( typeof(float) == aclassProp[t].PropertyType )
						{
							aclassProp[t].SetValue( classData, float.Parse(datas[j]), null );
						}
						else
						{
							aclassProp[t].SetValue( classData,
													datas[j].Replace("\\r","\r").Replace("\\n","\n")
													 as string, null );
						}
					}
				}
			}
			lstRetData.Add( classData );
		}

        return lstRetData;
	}

	public static Dictionary<string, T> loadData_dic<T>( string sKeyParam, string prefix = "", Dictionary<string, object> dicCondition = null, E_CONDITION eCondition = E_CONDITION.AND ) where T : new()
	{
        return GS_FileMng.loadData_dic<T>( sKeyParam, typeof(T).Name, prefix, dicCondition, eCondition );
	}
	public static Dictionary<string, T> loadData_dic<T>( string sKeyParam, string sName, string prefix = "", Dictionary<string, object> dicCondition = null, E_CONDITION eCondition = E_CONDITION.AND ) where T : new()
	{
        return GS_FileMng.loadData_dic<T>( sKeyParam, GS_Def.LOCAL_SAVEPOINT_DIR, sName, prefix, dicCondition, eCondition );
	}
	public static Dictionary<string, T> loadData_dic<T>( string sKeyParam, string sPath, string sName, string prefix = "", Dictionary<string, object> dicCondition = null, E_CONDITION eCondition = E_CONDITION.AND ) where T : new()
	{
        //  Check file existed
		string sFilePath = _getLocalFilePath( sPath, sName, prefix );
        if ( File.Exists( sFilePath ) == false ) return null;
		
		//	プロパティを取得
		PropertyInfo[] aclassProp = typeof(T).GetProperties();
		int keyPropIdx = -1;
		for ( int i = 0; i < aclassProp.Length; i++ )
		{
			if ( aclassProp[i].Name == sKeyParam )
			{
				keyPropIdx = i;
				break;
			}
		}
		if ( keyPropIdx < 0 ) return null;
        
        //  Read file
        string sLoadData = null;
        using ( StreamReader sr = new StreamReader(
                sFilePath,       //  File path
				GS_FileMng.FILE_ENCODE
            ) )    
        {
            try
            {
                sLoadData = sr.ReadToEnd();         //  Read file contents
                sr.Close();
            }
            catch ( System.Exception _ex )
            {
                Debug.Log( "ローカルデータ読込エラー : " + _ex.Message );
            }
        }
		if ( ENCRYPT_LOCALDATA_FILE )
		{
			EncryptDecrypt256	enc = new EncryptDecrypt256();
			sLoadData = enc.DecryptRJ256( sLoadData );
			
		}

        //  Remove trailing null characters
        int remove = 0;
        for ( int i = sLoadData.Length - 1; i >= 0; i-- )
		{
			if ( sLoadData[i] == '\0' ) remove++;
			else break;
		}
		if ( 0 < remove ) sLoadData = sLoadData.Remove( sLoadData.Length - remove, remove );

        //  Split read data at line feed codes and substitute row by row.
        string[] lines = sLoadData.Split('\n');
        
        //  Split header row to get property name from values substituted in the beginning
        string[] columns = lines[0].Split('\t');

        //  == A part of information will be excluded from the class members with same properties ==
        //      This time the list to be returned
        Dictionary<string, T> dicRetData = new Dictionary<string, T>();

        string[] datas = null;

        string strKey = "";
        T classData = default(T);
        
        //	２行目から設定していく
		for ( int i = 1; i < lines.Length; i++ )
		{
			//  Split the data row into values
			datas = lines[i].Split('\t');
			strKey = "";

			//  Exclude information about anything not in line with requirements
			if ( dicCondition != null )
			{
				//  Points are given when properties are in line with requirements  // The points of those that become compatible with all conditions will be returned
				int nCompatScore = 0;
				foreach ( string key in dicCondition.Keys )
				{
					for ( int j = 0; j < columns.Length; j++ )
					{
						//  If it is acquired during loop for each condition property and if it matches the conditions, return it by setting it.
						if ( columns[j] == key )            //  Compare with requirements.
						{
							for ( int t = 0; t < aclassProp.Length; t++ )
							{
								//  If System.Reflection.PropertyInfo
								if ( aclassProp[t].Name.CompareTo( columns[j] ) == 0 )
								{
									//  Determine if the type of data to be checked matches
									if ( typeof(int) == aclassProp[t].PropertyType )
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( int.Parse( datas[j] ) == (int)dicCondition[key] ) nCompatScore++;
									}
									else if ( typeof(long) == aclassProp[t].PropertyType )
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( long.Parse( datas[j] ) == (long)dicCondition[key] ) nCompatScore++;
									}
									else if ( typeof(double) == aclassProp[t].PropertyType )
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( double.Parse( datas[j] ) == (double)dicCondition[key] ) nCompatScore++;
									}
									else if ( typeof(float) == aclassProp[t].PropertyType )
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( float.Parse( datas[j] ) == (float)dicCondition[key] ) nCompatScore++;
									}
									//  文字
									else
									{
										//  Determine if the data acquired for the current class matches the given conditions and if the same data references exist for the current class.
										if ( (string)( datas[j].Replace("\\r","\r").Replace("\\n","\n") ) == (string)dicCondition[key] ) nCompatScore++;
									}
								}
							}
						}
					}
				}

				//  Exclude classes that do not meet the conditions
				if ( ( eCondition == E_CONDITION.AND && dicCondition.Keys.Count != nCompatScore ) || ( eCondition == E_CONDITION.OR && 0 == nCompatScore ) ) continue;
			}

			//	キーを取得
			strKey = datas[keyPropIdx];
			//	キーが参照できない場合は格納しない
			if ( string.IsNullOrEmpty( strKey ) ) continue;
			//	すでに登録されているキーはエラーとし格納しない
			if ( dicRetData.ContainsKey( strKey ) ) continue;

			//  格納されたデータでリフレクションを生成
			classData = new T();


			//  Loop through all the class members in the property name acquired in columns array
			for ( int j = 0; j < columns.Length; j++ )
			{
				for ( int t = 0; t < aclassProp.Length; t++ )
				{
					//  If property name corresponds to columns array
					if ( aclassProp[t].Name == columns[j] )
					{
						if ( typeof(int) == aclassProp[t].PropertyType )
						{
							aclassProp[t].SetValue( classData, int.Parse(datas[j]), null );
						}
						else if ( typeof(long) == aclassProp[t].PropertyType )
						{
							aclassProp[t].SetValue( classData, long.Parse(datas[j]), null );
						}
						else if ( typeof(double) == aclassProp[t].PropertyType )
						{
							aclassProp[t].SetValue( classData, double.Parse(datas[j]), null );
						}
						else if ( typeof(float) == aclassProp[t].PropertyType )
						{
							aclassProp[t].SetValue( classData, float.Parse(datas[j]), null );
						}
						else
						{
							aclassProp[t].SetValue( classData,
													datas[j].Replace("\\r","\r").Replace("\\n","\n")
													 as string, null );
						}
					}
				}
			}
			dicRetData.Add( strKey, classData );
		}

        return dicRetData;
	}

	/// <summary>
	/// A save file may name only the types a save holds: this game's own classes and enums, and the
	/// strings, numbers, arrays and generic lists and dictionaries they sit in. Any other type stops
	/// the load before it is made.
	/// </summary>
	private class SaveDataBinder : System.Runtime.Serialization.SerializationBinder
	{
		public override Type BindToType( string assemblyName, string typeName )
		{
			Type type = Type.GetType( typeName + ", " + assemblyName, true );
			if ( _isSaveType( type ) == false )
			{
				throw new System.Runtime.Serialization.SerializationException( "Not a save data type : " + type.FullName );
			}
			return type;
		}
		private static bool _isSaveType( Type type )
		{
			if ( type.IsArray ) return _isSaveType( type.GetElementType() );
			if ( type.IsGenericType )
			{
				return type.Namespace == "System.Collections.Generic" && type.GetGenericArguments().All( _isSaveType );
			}
			return type.Assembly == typeof(GS_FileMng).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(string);
		}
	}

	public static object		loadData_obj( string sName )
	{
		string GAME_DATA_FILE_PATH = GS_Def.LOCAL_SAVEPOINT_DIR + sName + ".bin";
		//	保存データの有無確認
		if ( File.Exists(GAME_DATA_FILE_PATH) == false )
		{
			return null;
		}

    	FileStream file = new FileStream(GAME_DATA_FILE_PATH, FileMode.Open, FileAccess.Read);
    	BinaryFormatter bf = new BinaryFormatter();
    	bf.Binder = new SaveDataBinder();
    	object objRetData = bf.Deserialize(file);
		file.Close();
		return objRetData;
	}
	public static object		loadData_obj( string sName, string sPath )
	{
		string GAME_DATA_FILE_PATH = sPath + sName + ".bin";
		//	保存データの有無確認
		if ( File.Exists(GAME_DATA_FILE_PATH) == false )
		{
			return null;
		}

    	FileStream file = new FileStream(GAME_DATA_FILE_PATH, FileMode.Open, FileAccess.Read);
    	BinaryFormatter bf = new BinaryFormatter();
    	bf.Binder = new SaveDataBinder();
    	object objRetData = bf.Deserialize(file);
		file.Close();
		return objRetData;
	}
	
	public static string		loadData_text( string sPath, string sName, string prefix = "" )
	{
        //  Check file existed
        string sFilePath = _getLocalFilePath( sPath, sName, prefix );
        if ( File.Exists( sFilePath ) == false ) return null;
        
        //  Read file
        string sLoadData = null;
        using ( StreamReader sr = new StreamReader(
                sFilePath,       //  File path
				GS_FileMng.FILE_ENCODE								//  Character code
            ) )    
        {
            try
            {
                sLoadData = sr.ReadToEnd();         //  Read file contents
                sr.Close();
            }
            catch ( System.Exception _ex )
            {
                Debug.Log( "ローカルデータ読込エラー : " + _ex.Message );
            }
        }
		if ( ENCRYPT_LOCALDATA_FILE )
		{
			EncryptDecrypt256	enc = new EncryptDecrypt256();
			sLoadData = enc.DecryptRJ256( sLoadData );
		}
        return sLoadData;
	}
	
	
	
	
    public static bool isLocalData( string sPath, string sName )
    {
		return File.Exists( _getLocalFilePath( sPath, sName, "" ) );
    }
    public static bool isLocalData<T>() where T : new()
    {
		return File.Exists( _getLocalFilePath<T>( "" ) );
    }


	public static	bool	saveData_binary( byte[] sData, string sName, string prefix = "" )
	{
		File.WriteAllBytes( _getLocalFilePath( GS_Def.LOCAL_SAVEPOINT_DIR, sName, prefix ), sData );
		return true;
	}
	public static	byte[]	loadData_binary( string sName, string prefix = "" )
	{
		string sFilePath = _getLocalFilePath( GS_Def.LOCAL_SAVEPOINT_DIR, sName, prefix );
        if ( File.Exists( sFilePath ) == false ) return null;
        return File.ReadAllBytes( sFilePath );
	}
	
}
