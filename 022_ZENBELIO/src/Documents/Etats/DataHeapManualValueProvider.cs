/*
 * Hands out manual-value objects that read and write a shared IDataHeap, with one object cached
 * per document, section, row and cell. GetManualValue builds a HeapKey from those four inputs. It
 * then returns the cached HeapManualValue, or creates one addressed in the heap by the document's
 * Id and a combined section-row-cell string. Every read, write, test and delete on that object
 * goes straight to the heap. ValueChanged is raised only when setting Value actually changes the
 * stored value.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats
{
	/// <summary>
	/// Fournisseur de valeurs s'appuyant sur un tas.
	/// </summary>
	public class DataHeapManualValueProvider : IManualValueProvider
	{
		#region "HeapKey"
		/// <summary>
		/// Exposes only setters; its fields are read solely by Equals and GetHashCode, so it can
		/// serve as a value-equality dictionary key over all four fields.
		/// </summary>
		private struct HeapKey
		{
			private Document _document;
			private string _sectionId;
			private string _rowId;

			private string _cellId;

			public Document Document
			{
				set { _document = value; }
			}

			public string SectionId
			{
				set { _sectionId = value; }
			}

			public string RowId
			{
				set { _rowId = value; }
			}

			public string CellId
			{
				set { _cellId = value; }
			}

			#region Overrides

			/// <summary>
			/// Indique si l'objet en cours est égal à un objet passé en paramètre.
			/// </summary>
			/// <param name="other"></param>
			/// <returns></returns>
			private bool Equals(HeapKey other)
			{
				return Equals(other._document, _document) && Equals(other._sectionId, _sectionId) && Equals(other._rowId, _rowId) && Equals(other._cellId, _cellId);
			}

			/// <summary>
			/// Indique si l'objet en cours est égal à un objet passé en paramètre.
			/// </summary>
			/// <param name="obj"></param>
			/// <returns></returns>
			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj)) return false;
				// The exact type check means only a boxed HeapKey can compare equal.
				return obj.GetType() == typeof(HeapKey) && Equals((HeapKey)obj);
			}

			/// <summary>
			/// Retourne le code unique associé à cet objet
			/// </summary>
			/// <returns></returns>
			public override int GetHashCode()
			{
				unchecked
				{
					int result = (_document != null ? _document.GetHashCode() : 0);
					// Each step multiplies the running hash by 397 and XORs the next field's hash,
					// with a null field contributing 0; unchecked lets the multiplication wrap
					// instead of throwing on overflow.
					result = (result * 397) ^ (_sectionId != null ? _sectionId.GetHashCode() : 0);
					result = (result * 397) ^ (_rowId != null ? _rowId.GetHashCode() : 0);
					result = (result * 397) ^ (_cellId != null ? _cellId.GetHashCode() : 0);
					return result;
				}
			}

			#endregion //Overrides
		}
		#endregion

		#region "HeapManualValue"
		private class HeapManualValue : IManualValue
		{
			private readonly IDataHeap _heap;
			private readonly string _reportId;
			private readonly string _cellId;
			private readonly object _eventLock = new object();

			public HeapManualValue(IDataHeap heap, string reportId, string cellId)
			{
				if (heap == null)
					throw new ArgumentNullException("heap");
				if (string.IsNullOrEmpty(reportId))
					throw new ArgumentNullException("reportId");
				if (string.IsNullOrEmpty(cellId))
					throw new ArgumentNullException("cellId");
				_heap = heap;
				_reportId = reportId;
				_cellId = cellId;
			}

			public object Value
			{
				get { return _heap.Get(_reportId, _cellId); }
				set
				{
					// Writing a value equal to the current heap value neither touches the heap nor
					// raises ValueChanged; the ConvertedValue setter has no such check and raises
					// nothing.
					if (!Equals(Value, value))
					{
						_heap.Set(_reportId, _cellId, value);
						OnValueChanged(this, EventArgs.Empty);
					}
				}
			}

			public object ConvertedValue
			{
				get { return _heap.GetConverted(_reportId, _cellId); }
				set { _heap.SetConverted(_reportId, _cellId, value); }
			}

			public bool HasValue
			{
				get { return _heap.Contains(_reportId, _cellId); }
			}

			public bool HasConvertedValue
			{
				get { return _heap.ContainsConverted(_reportId, _cellId); }
			}

			public void DeleteValue()
			{
				_heap.Delete(_reportId, _cellId);
			}

			public void DeleteConvertedValue()
			{
				_heap.DeleteConverted(_reportId, _cellId);
			}

			public event EventHandler ValueChanged;

			private void OnValueChanged(object sender, EventArgs e)
			{
				if (ValueChanged != null)
				{
					EventHandler handler;
					// The delegate is copied under the lock and invoked outside it, so handlers
					// never run while the lock is held.
					lock (_eventLock)
					{
						handler = ValueChanged;
					}
					if (handler != null)
						handler(sender, e);
				}
			}
		}
		#endregion

		private readonly IDataHeap _heap;
		private readonly Dictionary<HeapKey, HeapManualValue> _manualValues;

		/// <summary>
		/// Constructeur en passant le tas de données
		/// </summary>
		/// <param name="heap"></param>
		public DataHeapManualValueProvider(IDataHeap heap)
		{
			// Assigns and tests in one expression, so the field is set before the null check
			// throws.
			if ((_heap = heap) == null)
				throw new ArgumentNullException("heap");
			_manualValues = new Dictionary<HeapKey, HeapManualValue>();
		}

		public IManualValue GetManualValue(Document document, string sectionId, string rowId, string cellId)
		{
			var key = new HeapKey
			{
				Document = document,
				SectionId = sectionId,
				RowId = rowId,
				CellId = cellId
			};
			HeapManualValue result;
			lock (_manualValues)
			{
				// Holding the lock across lookup and insert means concurrent callers with equal
				// keys receive the same instance.
				if (!_manualValues.TryGetValue(key, out result))
					_manualValues.Add(key, result = new HeapManualValue(_heap, GetReportId(document), GetCellId(sectionId, rowId, cellId)));
			}
			return result;
		}

		private static string GetReportId(Document document)
		{
			return document.Id;
		}

		private static string GetCellId(string sectionId, string rowId, string cellId)
		{
			// For example, section "S1", row "R2" and cell "C3" give the heap cell id "S1-R2-C3".
			return string.Format("{0}-{1}-{2}", sectionId, rowId, cellId);
		}
	}
}
