/*
 * Runs DiffEngine on two small texts and checks its span report. Diff writes each text to a temp
 * file with '|' turned into line breaks, loads both as DiffListText, deletes the files, then diffs
 * at SlowPerfect; the out lists let a test map span indexes back to lines. ReportSpans checks
 * exact spans for plain cases, and the walk test checks that the spans cover both texts in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Xunit;
using melremex.navrepo.diffengine;

namespace melremex.navrepo.tests
{
	public class DiffEngineTests
	{
		private static ArrayList Diff(string sSource, string sDest, out DiffListText dlSource, out DiffListText dlDest)
		{
			string sSrcFile = Path.GetTempFileName(), sDstFile = Path.GetTempFileName();
			try
			{
				// Each '|' becomes a line break, so "a|c" is two lines.
				File.WriteAllText(sSrcFile, sSource.Replace("|", "\n"));
				File.WriteAllText(sDstFile, sDest.Replace("|", "\n"));
				dlSource = new DiffListText(sSrcFile);
				dlDest = new DiffListText(sDstFile);
			}
			finally
			{
				File.Delete(sSrcFile);
				File.Delete(sDstFile);
			}
			DiffEngine engine = new DiffEngine();
			engine.ProcessDiff(dlSource, dlDest, DiffEngineLevel.SlowPerfect);
			return engine.DiffReport();
		}

		[Theory]
		[InlineData("a|b|c", "a|b|c", "NoChange 0 0 3")]
		[InlineData("a|c", "a|b|c", "NoChange 0 0 1,AddDestination -1 1 1,NoChange 1 2 1")]
		[InlineData("a|b|c", "a|c", "NoChange 0 0 1,DeleteSource 1 -1 1,NoChange 2 1 1")]
		[InlineData("a|b|c", "a|x|c", "NoChange 0 0 1,Replace 1 1 1,NoChange 2 2 1")]
		public void ReportSpans(string sSource, string sDest, string sExpected)
		{
			DiffListText dlSource, dlDest;
			List<string> lsSpans = new List<string>();
			foreach(DiffResultSpan span in Diff(sSource, sDest, out dlSource, out dlDest))
				lsSpans.Add(span.Status + " " + span.SourceIndex + " " + span.DestIndex + " " + span.Length);
			Assert.Equal(sExpected, string.Join(",", lsSpans));
		}

		[Fact]
		public void ReportCoversBothFilesInOrder()
		{
			string sSource = "x|a|b|c|d|e|f|g|h", sDest = "a|c|d|y|z|e|g|h|w|v";
			DiffListText dlSource, dlDest;
			List<string> lsLeft = new List<string>(), lsRight = new List<string>();
			int iUnchanged = 0;
			// Walked as TextDiffDialog does: each span shows its source and dest lines.
			foreach(DiffResultSpan span in Diff(sSource, sDest, out dlSource, out dlDest))
			{
				for(int i=0;i<span.Length;i++)
				{
					// Added lines have only a dest side and deleted lines only a source side;
					// Replace and NoChange spans take lines from both.
					if(span.Status != DiffResultSpanStatus.AddDestination)
						lsLeft.Add(((TextLine)dlSource.GetByIndex(span.SourceIndex + i)).Line);
					if(span.Status != DiffResultSpanStatus.DeleteSource)
						lsRight.Add(((TextLine)dlDest.GetByIndex(span.DestIndex + i)).Line);
					if(span.Status == DiffResultSpanStatus.NoChange)
					{
						Assert.Equal(lsLeft[lsLeft.Count - 1], lsRight[lsRight.Count - 1]);
						iUnchanged++;
					}
				}
			}
			// Rejoining the walked lines gives both inputs back, so no line is skipped or
			// repeated.
			Assert.Equal(sSource, string.Join("|", lsLeft));
			Assert.Equal(sDest, string.Join("|", lsRight));
			// a c d e g h is the longest common part.
			Assert.Equal(6, iUnchanged);
		}
	}
}
