/*
 * Builds a stylesheet from CSS rules. Plain selectors are joined with ", " into lines of at most
 * m_MaxSelectorsPerLine, and each line is closed with the display-none block. Inject rules first
 * close any open line and are then written as they are. ToString closes the last open line.
 * Example with a limit of 2 and selectors a, b, c: "a, b { display: none!important; }" followed by
 * "c { display: none!important; }".
 */
using System.Text;

namespace Sollenix.Filter.Rules
{
	/// <summary>
	/// Helper class for building css stylesheet. 
	/// </summary>
	public class CssStyleSheetBuilder
	{
		#region Private constants

		private const string ELEMHIDE_STYLE = "{ display: none!important; }";

		#endregion

		#region Private fields

		private readonly int m_MaxSelectorsPerLine;

		private int m_SelectorsCount;

		private int m_SelectorsInLine;

		private readonly StringBuilder m_StringBuilder = new StringBuilder();

		#endregion

		#region ctor

		public CssStyleSheetBuilder(int maxSelectorsPerLine)
		{
			m_MaxSelectorsPerLine = maxSelectorsPerLine;
		}

		public CssStyleSheetBuilder()
			: this(250)
		{
		}

		#endregion

		#region Public functions

		/// <summary>
		/// Append css rule to the css style sheet
		/// </summary>
		/// <param name="filterRule">Css filter rule</param>
		public void Append(CssFilterRule filterRule)
		{
			if (filterRule.IsStyleInjectRule)
			{
				// Closing the open line first keeps the inject rule's own block from being merged
				// into the selector list.
				FinishElemHideLine();

				m_StringBuilder.AppendLine(filterRule.CssContent);
			}
			else
			{
				if (m_SelectorsInLine > 0)
				{
					m_StringBuilder.Append(", ");
				}

				m_StringBuilder.Append(filterRule.CssContent);
				m_SelectorsInLine++;

				if (m_SelectorsInLine == m_MaxSelectorsPerLine)
				{
					FinishElemHideLine();
				}
			}
			// Counts every appended rule, inject rules included.
			m_SelectorsCount++;
		}

		#endregion

		/// <summary>
		/// Elements count
		/// </summary>
		public int SelectorsCount
		{
			get { return m_SelectorsCount; }
		}

		/// <summary>
		/// Close and finish a line.
		/// </summary>
		private void FinishElemHideLine()
		{
			if (m_SelectorsInLine > 0)
			{
				m_StringBuilder.Append(" ");
				m_StringBuilder.AppendLine(ELEMHIDE_STYLE);
				m_SelectorsInLine = 0;
			}
		}

		public override string ToString()
		{
			// Closes a pending selector line. Later Append calls start a new line after it.
			FinishElemHideLine();
			return m_StringBuilder.ToString();
		}
	}
}
