/*
 * Static helpers that share no state: a random permutation, quadratic Bezier interpolation,
 * angle-and-length to position, a whole-degree heading from a vector, and a GCD.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GS_Math
{
		// ランダムで非重複の数値を取得
	public static List<int> getNotConflictRandom( int nCount )
	{
		// A zero or negative count returns null, not an empty list.
		if( nCount <= 0 )
		{
			return null;
		}

		int nNum;
		List<int> listInitNum = new List<int>();
		List<int> listNum = new List<int>();

		for( int i = 0; i < nCount; i++ )
		{
			listInitNum.Add( i );
		}
		// Each pass picks a random remaining value and removes it, so the result is a permutation
		// of 0..nCount-1, such as 2,0,1 for nCount 3.
		for( int i = 0; i < nCount; i++ )
		{
			nNum = listInitNum[ UnityEngine.Random.Range( 0, listInitNum.Count ) ];
			listNum.Add( nNum );
			listInitNum.Remove( nNum );
		}
		return listNum;
	}

	
	// ベジェ補間(曲線補間)
	// float fInter <= [0.0f,1.0f]
	public static float getBezPoint( float fStart,float fP1, float fEnd, float fInter)
	{
		return (1.0f - fInter) * (1.0f - fInter) * fStart	//A → P1
			+ 2 * fInter * (1.0f - fInter) * fP1	//P1 → B
			+ fInter * fInter * fEnd;	//B → P2
	}

	public static Vector3 getPos_fromDirAndDis( float fDir, float fDis )
	{
		Vector3 vResult = Vector3.zero;
		// fDir is in radians and measured from +y toward +x, because sin gives x and cos gives y;
		// fDir 0 with fDis 2 gives (0,2,0).
		vResult.x = Mathf.Sin( fDir ) * fDis;
		vResult.y = Mathf.Cos( fDir ) * fDis;
		return vResult;
	}

	public static float getDistance( Vector2 vec0, Vector2 vec1 )
	{
		return Vector2.Distance( vec0,vec1 );
	}

	public static int getDirection( float x, float y )
	{
		// The acos angle from +x is mirrored for negative y, shifted by 90 and then mirrored
		// again, which gives a heading clockwise from +y: (0,1) gives 0, (1,0) gives 90 and (0,-1)
		// gives 180; 0 is kept so the result never becomes 360.
		float asRad = Mathf.Acos( x / Mathf.Sqrt( x * x + y * y ) );

		float asDeg = asRad / 3.1415926535f * 180.0f;
		if( y < 0 )
		{
			asDeg = 360.0f- asDeg;
		}
		int angle = Mathf.FloorToInt( asDeg );
		angle -= 90;
		if( angle < 0 )
		{
			angle += 360;
		}
		switch( angle )
		{
		case   0:
		case 180: break;
		default : angle = 360 - angle; break;
		}
		return angle;
	}

	public static int getGCD(int x, int y)
	{
		// Puts the larger value first and then runs Euclid's remainder loop: (12,18) becomes
		// (18,12), then (12,6), then (6,0), and returns 6.
		if (x < y)
			return getGCD(y, x);

		while (y != 0)
		{
			int temp = x % y;
			x = y;
			y = temp;
		}
		return x;
	}
}
