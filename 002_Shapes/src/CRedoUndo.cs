/*
 * Keeps a game's undo and redo history as a list of steps and saves any of its pieces to a file
 * with BinaryFormatter. Each step is an ArrayList whose first item is a CScoreMoves, followed by
 * one CFromTo per changed cell. CRedoUndo holds the steps and an index that separates applied
 * steps from redoable ones; Undo and Redo move that index and return the step it crosses. Reading
 * a file goes through CUndoRedoBinder, which limits the types the formatter will create.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Shapes
{
	/// <summary>
	/// The score and move count on each side of one step.
	/// </summary>
	[Serializable()]
	public class CScoreMoves
	{
		public int iOldScore;
		public int iNewScore;
		public int iOldMoves;
		public int iNewMoves;

        public CScoreMoves()
		{
			iOldScore = 0;
			iNewScore = 0;
			iOldMoves = 0;
			iNewMoves = 0;
		}

        public CScoreMoves(CScoreMoves smFrom)
		{
			Assign(smFrom);
		}

		public void Copy(CScoreMoves smFrom)
		{
			Assign(smFrom);
		}

		public void Serialize(string strFileName) 
		{
			FileStream fs = null;
			try 
			{
				// FileMode.Create replaces any existing file; the finally block closes the stream
				// whether or not serialization throws.
				fs = new FileStream(strFileName, FileMode.Create);
				
				BinaryFormatter bf = new BinaryFormatter();
				// Writes the whole object graph.
				bf.Serialize(fs, this);
			} 
			catch (System.Runtime.Serialization.SerializationException sx)
			{
				throw sx;
			}
			finally
			{
				if (null != fs)
				{
					fs.Close();
				}
			}
		}

		public static CScoreMoves DeSerialize(string strFileName) 
		{
			CScoreMoves sm = null;
			FileStream fs = null;
			try 
			{
				fs = new FileStream(strFileName, FileMode.Open);
				BinaryFormatter bf = new BinaryFormatter();
				// With the binder, Deserialize throws SerializationException for any type outside
				// the step classes and their lists, and the catch passes it on.
				bf.Binder = new CUndoRedoBinder();
				sm = (CScoreMoves) bf.Deserialize(fs);
			} 
			catch (System.Runtime.Serialization.SerializationException sx)
			{
				throw sx;
			}
			finally
			{
				if (null != fs)
				{
					fs.Close();
				}
			}
			return sm;
		}

		private void Assign(CScoreMoves smFrom)
		{
			iOldScore = smFrom.iOldScore;
			iNewScore = smFrom.iNewScore;
			iOldMoves = smFrom.iOldMoves;
			iNewMoves = smFrom.iNewMoves;
		}
	}


	/// <summary>
	/// One changed cell, by row and column, with its colour before and after the step.
	/// </summary>
	[Serializable()]
	public class CFromTo
	{
		public int iRow;
		public int iColumn;
		public int iOldColor;
		public int iNewColor;

        public CFromTo()
		{
			iRow = 0;
			iColumn = 0;
			iOldColor = 0;
			iNewColor = 0;
		}

        public CFromTo(CFromTo ft)
		{
			Assign(ft);
		}
		
		public void Copy(CFromTo ftFrom)
		{
			Assign(ftFrom);
		}

		public void Serialize(string strFileName) 
		{
			FileStream fs = null;
			try 
			{
				fs = new FileStream(strFileName, FileMode.Create);
				
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, this);
			} 
			catch (System.Runtime.Serialization.SerializationException sx)
			{
				throw sx;
			}
			finally
			{
				if (null != fs)
				{
					fs.Close();
				}
			}
		}

		public static CFromTo DeSerialize(string strFileName) 
		{
			CFromTo ft = null;
			FileStream fs = null;
			try 
			{
				fs = new FileStream(strFileName, FileMode.Open);
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new CUndoRedoBinder();
				ft = (CFromTo) bf.Deserialize(fs);
			} 
			catch (System.Runtime.Serialization.SerializationException sx)
			{
				throw sx;
			}
			finally
			{
				if (null != fs)
				{
					fs.Close();
				}
			}
			return ft;
		}

		private void Assign(CFromTo ftFrom)
		{
			iRow = ftFrom.iRow;
			iColumn = ftFrom.iColumn;
			iOldColor = ftFrom.iOldColor;
			iNewColor = ftFrom.iNewColor;
        }
    }


    [Serializable()]
	public class CRedoUndo
	{
		[NonSerialized] public const int EMPTY_LIST  = -1;

        // list positions
        [NonSerialized] public const int TOP_LIST    = 0;
        [NonSerialized] public const int BOTTOM_LIST = 1;
        [NonSerialized] public const int MIDDLE_LIST = 2;

		/// <summary>
		/// Count of applied steps: Undo returns the step just before it and Redo the step at it, so
		/// it normally runs from 0 to the list's count.
		/// </summary>
		private int m_iIndex;
		/// <summary>
		/// Set by Redo and by an Undo that finds a step, cleared by Clear, and otherwise only set
		/// or read through SetIsARedo, GetIsARedo and Copy.
		/// </summary>
		private bool m_bRedo;
		private ArrayList m_list;

		public CRedoUndo()
		{
			m_iIndex = 0;
			m_bRedo = false;
			m_list = new ArrayList();
		}

		public void Copy(CRedoUndo rdFrom)
		{
			m_iIndex = rdFrom.GetIndex();
            m_bRedo = rdFrom.GetIsARedo();

			// Builds a deep copy: each step's first item is copied as CScoreMoves and every later
			// one as CFromTo, so a step laid out differently makes a cast throw.
			ArrayList alList = new ArrayList();
			IEnumerator myEnumerator = rdFrom.m_list.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				ArrayList alRdFrom = (ArrayList)myEnumerator.Current;
				ArrayList alRd = new ArrayList();

				IEnumerator myEnumList = alRdFrom.GetEnumerator();
                int iCount = 0;
                while(myEnumList.MoveNext())
				{
                    if (0 == iCount)
                    {
                        CScoreMoves sm = new CScoreMoves((CScoreMoves)myEnumList.Current);
                        alRd.Add(sm);
                    }
                    else
					{
    					CFromTo ft = new CFromTo((CFromTo)myEnumList.Current);
	    				alRd.Add(ft);
                    }

					iCount++;
				}

				alList.Add(alRd);
			}
			m_list = alList;
		}
	
		public void Serialize(string strFileName) 
		{
			FileStream fs = null;
			try 
			{
				fs = new FileStream(strFileName, FileMode.Create);
			
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, this);
			} 
			catch (System.Runtime.Serialization.SerializationException sx)
			{
				throw sx;
			}
			finally
			{
				if (null != fs)
				{
					fs.Close();
				}
			}
		}

		public static CRedoUndo DeSerialize(string strFileName) 
		{
			CRedoUndo rd = null;
			FileStream fs = null;
			try 
			{
				fs = new FileStream(strFileName, FileMode.Open);
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new CUndoRedoBinder();
				rd = (CRedoUndo) bf.Deserialize(fs);
			} 
			catch (System.Runtime.Serialization.SerializationException sx)
			{
				throw sx;
			}
			finally
			{
				if (null != fs)
				{
					fs.Close();
				}
			}
			return rd;
		}

		/// <summary>
		/// Returns the step at the index and moves past it; at the end of the list it returns an
		/// empty list and leaves the index alone. Example: with 3 steps and index 1, it returns
		/// step 1 and the index becomes 2.
		/// </summary>
		public ArrayList Redo()
		{
			ArrayList strList = new ArrayList();

			if (m_iIndex >= 0 && m_iIndex < m_list.Count)
			{
				strList = (ArrayList)m_list[m_iIndex];
                m_iIndex++;
			}
			
			m_bRedo = true;

			return strList;
		}

		public ArrayList Undo()
		{
			ArrayList strList = new ArrayList();

			// Steps back before reading: from index 2 it returns step 1 and leaves the index at 1.
			// From index 0 the index falls to -1, is reset to 0, and an empty list comes back.
			m_iIndex--;

			if (m_iIndex >= 0 && m_iIndex < m_list.Count)
			{
				strList = (ArrayList)m_list[m_iIndex];
				m_bRedo = true;
			}
			else
			{
				m_iIndex = 0;
			}
			return strList;
		}
		
		/// <summary>
		/// Counts the new step as applied. Steps past the index are not removed here; Delete is
		/// what drops them.
		/// </summary>
		public void Add(System.Collections.ArrayList pLst)
		{
			m_list.Add(pLst);
			m_iIndex++;
		}

			
		public void Delete()
		{
			// delete elements in the range [m_iIndex, m_list.Count - 1]
			while (m_iIndex < m_list.Count)
			{
				// Always the same position, because each removal shifts the later steps down.
				m_list.RemoveAt(m_iIndex);
			}
		}

		public ArrayList GetCurrent(bool bRedo)
		{
			ArrayList strList = null;
			if (0 != m_list.Count)
			{
				strList = new ArrayList();
				// With bRedo and a non-zero index it returns the last applied step, otherwise the
				// one at the index. Unlike the other getters it returns null, not an empty list,
				// when there are no steps.
				if (bRedo && 0 != m_iIndex)
				{
					strList = (ArrayList)m_list[m_iIndex - 1];
				}
				else
				{
					strList = (ArrayList)m_list[m_iIndex];
				}
			}
			return strList;
		}

		public ArrayList GetAtIndex(int iIndex)
		{
			ArrayList strList = new ArrayList();
			if (iIndex >= 0 && iIndex < m_list.Count)
			{
				strList = (ArrayList)m_list[iIndex];
			}
			
			return strList;
		}

		public void SetIsARedo(bool bARedo)
		{
			m_bRedo = bARedo;
		}

		public bool GetIsARedo()
		{
			return m_bRedo;
		}

		public int GetListPosition()
		{
			// Empty is tested first, so an empty list gives EMPTY_LIST rather than TOP_LIST.
			// TOP_LIST means nothing is left to undo, BOTTOM_LIST nothing to redo.
			if (0 == m_list.Count)
			{
				return EMPTY_LIST;
            }

            if (0 == m_iIndex)
            {
                return TOP_LIST;
			}

			if (m_iIndex == m_list.Count)
			{
				return BOTTOM_LIST;
			}

			return MIDDLE_LIST;
		}

		public int GetCount()
		{
			return m_list.Count;
		}

		public void SetIndex(int iIndex)
		{
			m_iIndex = iIndex;
		}

		public int GetIndex()
		{
			return m_iIndex;
		}
		
		public void Clear()
		{
			m_iIndex = 0;
			m_bRedo = false;
			RemoveAll();
		}

		private void RemoveAll()
		{
			m_list.Clear();
		}
	}


	// restricts deserialization to the types stored in undo/redo files
	internal sealed class CUndoRedoBinder : SerializationBinder
	{
		/// <summary>
		/// Matches on the full type name only, ignoring the assembly name. ArrayList and object[]
		/// are allowed because an ArrayList serializes its items as an object array; any other name
		/// throws and stops deserialization.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(CRedoUndo).FullName)
			{
				return typeof(CRedoUndo);
			}
			if (typeName == typeof(CScoreMoves).FullName)
			{
				return typeof(CScoreMoves);
			}
			if (typeName == typeof(CFromTo).FullName)
			{
				return typeof(CFromTo);
			}
			if (typeName == typeof(ArrayList).FullName)
			{
				return typeof(ArrayList);
			}
			if (typeName == typeof(object[]).FullName)
			{
				return typeof(object[]);
			}

			throw new SerializationException("Unexpected type in file: " + typeName);
		}
	}
}
