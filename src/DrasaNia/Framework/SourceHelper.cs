using System.Collections.Generic;

namespace DrasaNia.Framework
{
	public static class SourceHelper
	{
		public static bool ValidateSource<T>(this T source) where T : ISource, new()
		{
			if (source == null)
			{
				return false;
			}
			// Before InitializeSourceTable the current version is 0.
			if (source.SourceVersion != SourceCache<T>.GetCurrentVersion())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds a source keyed by its SourceID; a second source with the same ID throws, as
		/// Dictionary.Add does.
		/// </summary>
		public static void Add<T>(this Dictionary<int, T> sourceTable, T source) where T : ISource
		{
			sourceTable.Add(source.SourceID, source);
		}

        public static object ToJSON<T>(this List<T> dataList) where T : IJSON
        {
            List<object> result = new List<object>();
            foreach (T data in dataList)
            {
                // The result is a List<object> typed as object, one entry per item.
                result.Add(data.ToJSON());
            }
            return result;
        }
	}
}
