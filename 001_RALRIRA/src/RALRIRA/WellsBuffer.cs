/*
 * Keeps a bounded undo/redo history of LabelWell matrices. Apply stores a copy as the newest entry
 * and first discards any entries after currentElement, which are the redo steps. When the history
 * is full, Apply drops the oldest entry. Undo and Redo move currentElement and return a fresh
 * copy, so callers never hold the stored matrices themselves. Every copy, whether stored or
 * returned, deselects the source wells first.
 */
using System;
using System.Collections;

using RALRIRA;
using RALRIRA.Utils;
namespace RALRIRA
{
	/// <summary>
	/// Summary description for WellsBuffer.
	/// </summary>
	public class WellsBuffer
	{
		private ArrayList buffer;
        private int SIZE_OF_BUFFER;
		/// <summary>
		/// Index into buffer of the matrix the caller currently sees; Undo decreases it and Redo
		/// increases it.
		/// </summary>
		private int currentElement;
		
		public WellsBuffer(int size_of_buffer)
		{
            SIZE_OF_BUFFER = size_of_buffer;
			buffer = new ArrayList(SIZE_OF_BUFFER);
			currentElement = 0;
		}

		public void Apply(LabelWell[][] labelwells)
		{
			if(labelwells==null)
				throw new NullReferenceException("Null argument of function");
			if(buffer.Count>SIZE_OF_BUFFER)
			{
				throw new Exception("Not possible size of buffer element");
			}
			// The first Apply stores a copy as entry 0 and makes it current.
			if(buffer.Count==0)
			{
				LabelWell[][] cloningLabelWell = labelWellClone(labelwells);
                buffer.Add(cloningLabelWell);
				currentElement = 0;
				return;
			}
			// After undos, applying drops the redo tail; with 4 entries and currentElement 1,
			// entries 2 and 3 are removed, leaving 2.
			if(currentElement != buffer.Count-1)
			{
				int n = buffer.Count;
				for(int i=currentElement+1; i<n; i++)
				{
					try{buffer.RemoveAt(buffer.Count-1);}
					catch{break;}
				}
			}
			if(buffer.Count<SIZE_OF_BUFFER)
			{
				LabelWell[][] cloningLabelWell = labelWellClone(labelwells);
                buffer.Add(cloningLabelWell);
				if(currentElement < buffer.Count)
					currentElement = buffer.Count-1;
				else
					throw new Exception("Not possible size of buffer element");
				return;
			}
			// A full history shifts every entry one slot toward the front, losing the oldest; with
			// size 3 holding A, B, C, applying D leaves B, C, D with currentElement 2.
			if(buffer.Count == SIZE_OF_BUFFER)
			{
				for(int i=0; i<buffer.Count-1; i++)
				{
					buffer[i] = buffer[i+1];
				}
				buffer[SIZE_OF_BUFFER-1] = labelWellClone(labelwells);
				currentElement = SIZE_OF_BUFFER-1;
				return;
			}
			
		}

		/// <summary>
		/// Steps back to the previous stored LabelWell matrix and returns a copy of it.
		/// At the oldest stored element a copy of that element is returned again.
		/// </summary>
		public LabelWell[][] Undo()
		{
			if(currentElement<0)
			{
				throw new Exception("Out of buffer range");
			}
			// At the oldest entry Undo returns it again without moving; on an empty buffer,
			// buffer[0] throws ArgumentOutOfRangeException.
			if(currentElement == 0)
			{
				LabelWell[][] cloningLabelWell = labelWellClone((LabelWell[][])buffer[0]);
				return cloningLabelWell;
			}
			currentElement--;
           
			LabelWell[][] cloningLabelWell2 = labelWellClone((LabelWell[][])buffer[currentElement]);

			return cloningLabelWell2;
		}

		public LabelWell[][] Redo()
		{
			if(currentElement>SIZE_OF_BUFFER)
			{
				throw new Exception("Out of buffer range");
			}
			// At the newest entry Redo returns it again without moving.
			if(currentElement == buffer.Count-1)
			{
				LabelWell[][] cloningLabelWell = labelWellClone((LabelWell[][])buffer[buffer.Count-1]);
				return cloningLabelWell;
			}
			currentElement++;
			
			LabelWell[][] cloningLabelWell2 = labelWellClone((LabelWell[][])buffer[currentElement]);
			return cloningLabelWell2;
		}

		/// <summary>
		/// Makes a copy of a LabelWell matrix, deselecting the original wells first.
		/// </summary>
		/// <param name="original">original object to clone</param>
		/// <returns>copy of the original object</returns>
		private LabelWell[][] labelWellClone(LabelWell[][] original)
		{
			// The copy always has Constants.rowsNumber rows and Constants.columnsNumber columns,
			// so original must be at least that large or indexing throws.
			LabelWell[][] createdClone = new LabelWell[Constants.rowsNumber][];
			for(int i=0; i<createdClone.Length; i++)
			{
				createdClone[i] = new LabelWell[Constants.columnsNumber];
				for(int j=0; j<createdClone[i].Length; j++)
				{
					// Deselecting changes the caller's matrix as well, so no stored or returned
					// matrix carries a selection.
					if(original[i][j].IsSelected())
						original[i][j].ChangeSelected();
					createdClone[i][j] = (LabelWell)original[i][j].Clone();

				}
			}
			return createdClone;
		}

		
	}


}
