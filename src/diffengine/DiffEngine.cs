using System;
using System.Collections;
using System.Diagnostics;

namespace melremex.navrepo.diffengine
{
	/// <summary>
	/// Line diff after Myers' O(ND) algorithm in linear space (middle snake, divide and conquer); it finds a
	/// longest common subsequence, so every level gives the minimal result.
	/// </summary>
	internal class DiffEngine
	{
		private IComparable[] aSource;
		private IComparable[] aDest;
		// For each source item the index of the dest item it matches, or -1.
		private int[] aiMatch;

		internal double ProcessDiff(IDiffList source, IDiffList dest, DiffEngineLevel level)
		{
			Stopwatch swTimer = Stopwatch.StartNew();
			aSource = new IComparable[source.Count()];
			for(int i=0;i<aSource.Length;i++)
				aSource[i] = source.GetByIndex(i);
			aDest = new IComparable[dest.Count()];
			for(int i=0;i<aDest.Length;i++)
				aDest[i] = dest.GetByIndex(i);
			aiMatch = new int[aSource.Length];
			for(int i=0;i<aiMatch.Length;i++)
				aiMatch[i] = -1;
			Match(0, aSource.Length, 0, aDest.Length);
			return swTimer.Elapsed.TotalSeconds;
		}

		internal ArrayList DiffReport()
		{
			ArrayList alReport = new ArrayList();
			int iSrc = 0, iDst = 0;
			while(iSrc < aSource.Length || iDst < aDest.Length)
			{
				int iStart = iSrc;
				while(iSrc < aSource.Length && aiMatch[iSrc] == iDst)
				{
					iSrc++;
					iDst++;
				}
				if(iSrc > iStart)
				{
					alReport.Add(new DiffResultSpan(DiffResultSpanStatus.NoChange, iStart, iDst - (iSrc - iStart), iSrc - iStart));
					continue;
				}
				// A gap up to the next matched pair: changed lines pair up as Replace, the rest is deleted or added.
				int iSrcEnd = iSrc;
				while(iSrcEnd < aSource.Length && aiMatch[iSrcEnd] < 0)
					iSrcEnd++;
				int iDstEnd = iSrcEnd < aSource.Length ? aiMatch[iSrcEnd] : aDest.Length;
				int iReplace = Math.Min(iSrcEnd - iSrc, iDstEnd - iDst);
				if(iReplace > 0)
					alReport.Add(new DiffResultSpan(DiffResultSpanStatus.Replace, iSrc, iDst, iReplace));
				if(iSrcEnd - iSrc > iReplace)
					alReport.Add(new DiffResultSpan(DiffResultSpanStatus.DeleteSource, iSrc + iReplace, -1, iSrcEnd - iSrc - iReplace));
				if(iDstEnd - iDst > iReplace)
					alReport.Add(new DiffResultSpan(DiffResultSpanStatus.AddDestination, -1, iDst + iReplace, iDstEnd - iDst - iReplace));
				iSrc = iSrcEnd;
				iDst = iDstEnd;
			}
			return alReport;
		}

		private bool Equal(int iSrc, int iDst)
		{
			return aSource[iSrc].CompareTo(aDest[iDst]) == 0;
		}

		// Fills aiMatch for source[iS0..iS1) against dest[iD0..iD1).
		private void Match(int iS0, int iS1, int iD0, int iD1)
		{
			while(iS0 < iS1 && iD0 < iD1 && Equal(iS0, iD0))
				aiMatch[iS0++] = iD0++;
			while(iS0 < iS1 && iD0 < iD1 && Equal(iS1 - 1, iD1 - 1))
				aiMatch[--iS1] = --iD1;
			if(iS0 == iS1 || iD0 == iD1)
				return;

			// Middle snake: forward paths from the start, backward paths from the end (x counted from the end),
			// diagonal k = x - y; the first overlap splits the problem at a snake of the optimal path.
			int iN = iS1 - iS0, iM = iD1 - iD0, iDelta = iN - iM, iMax = (iN + iM + 1) / 2, iOff = iMax + 1;
			bool bOdd = (iDelta & 1) != 0;
			int[] aiFwd = new int[2 * iOff + 1];
			int[] aiBwd = new int[2 * iOff + 1];
			for(int d=0;d<=iMax;d++)
			{
				for(int k=-d;k<=d;k+=2)
				{
					int x = (k == -d || (k != d && aiFwd[iOff + k - 1] < aiFwd[iOff + k + 1])) ? aiFwd[iOff + k + 1] : aiFwd[iOff + k - 1] + 1;
					int xStart = x;
					while(x < iN && x - k < iM && Equal(iS0 + x, iD0 + x - k))
						x++;
					aiFwd[iOff + k] = x;
					if(bOdd && iDelta - k >= -(d - 1) && iDelta - k <= d - 1 && x + aiBwd[iOff + iDelta - k] >= iN)
					{
						Split(iS0, iS1, iD0, iD1, iS0 + xStart, iD0 + xStart - k, iS0 + x, iD0 + x - k);
						return;
					}
				}
				for(int k=-d;k<=d;k+=2)
				{
					int x = (k == -d || (k != d && aiBwd[iOff + k - 1] < aiBwd[iOff + k + 1])) ? aiBwd[iOff + k + 1] : aiBwd[iOff + k - 1] + 1;
					int xStart = x;
					while(x < iN && x - k < iM && Equal(iS1 - 1 - x, iD1 - 1 - (x - k)))
						x++;
					aiBwd[iOff + k] = x;
					if(!bOdd && iDelta - k >= -d && iDelta - k <= d && x + aiFwd[iOff + iDelta - k] >= iN)
					{
						Split(iS0, iS1, iD0, iD1, iS1 - x, iD1 - (x - k), iS1 - xStart, iD1 - (xStart - k));
						return;
					}
				}
			}
		}

		// Matches the snake (iX,iY)-(iU,iV) and solves the parts before and after it.
		private void Split(int iS0, int iS1, int iD0, int iD1, int iX, int iY, int iU, int iV)
		{
			Match(iS0, iX, iD0, iY);
			for(int i=0;i<iU - iX;i++)
				aiMatch[iX + i] = iY + i;
			Match(iU, iS1, iV, iD1);
		}
	}
}
