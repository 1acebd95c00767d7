/*
 * One row of the level grid, a fixed array of 27 value-type records with indexer access,
 * enumeration, cloning and record-by-record comparison; LoadLevel reaches its cells as
 * Grid[Y].NullBasedArray[X].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace LAEngine
{
	public sealed partial class LevelGrid : IEnumerable<levelGridRecord>
	{
		public levelGridRecord[] NullBasedArray;

		public LevelGrid()
		{
			// Each row holds 27 cells; ResetRecord() runs on each slot in place because the records
			// are value types.
			NullBasedArray = new levelGridRecord[27];
			for (int i = 0; i < 27; i++)
				NullBasedArray[i].ResetRecord();
		}
    
		/// <summary>
		/// The clone gets its own copies of all 27 records, but any object references inside those
		/// records are shared with the original.
		/// </summary>
		public LevelGrid Clone()
		{
			var result = new LevelGrid();
			System.Array.Copy(NullBasedArray, result.NullBasedArray, 27);
			return result;
		}
	
		[IndexerName("val")]
		internal levelGridRecord this[int param]
		{
			get { return NullBasedArray[param]; }
			set { NullBasedArray[param] = value; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return NullBasedArray.GetEnumerator();
		}
		
		public IEnumerator<levelGridRecord> GetEnumerator()
		{
			return ((IEnumerable<levelGridRecord>)NullBasedArray).GetEnumerator();
		}

		/// <summary>
		/// Both operators compare the rows slot by slot with the record type's !=, so two rows are
		/// equal only if all 27 slots match.
		/// </summary>
		public static bool operator ==(LevelGrid a, LevelGrid b)
		{
			for (int i = 0; i < 27; i++)
				if (a.NullBasedArray[i] != b.NullBasedArray[i]) return false;
			return true;
		}
	    
		public static bool operator !=(LevelGrid a, LevelGrid b)
		{
			for (int i = 0; i < 27; i++)
				if (a.NullBasedArray[i] != b.NullBasedArray[i]) return true;
			return false;
		}
	}
}
