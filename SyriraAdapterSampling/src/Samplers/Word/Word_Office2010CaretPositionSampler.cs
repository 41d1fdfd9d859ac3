using System;
using System.Drawing;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.Sampling.Samplers;
using Syrira.Infra.Auditing;
using Syrira.Infra.CommonExtensions;
using Microsoft.Office.Interop.Word;

namespace Syrira.Adapter.Sampling.Samplers.Word
{
	internal class Word_Office2010CaretPositionSampler : IVisual_CaretPosition_Sampler
	{
		public WordAccessor Accessor
		{
			get;
			set;
		}

		private Point mCaretPosition;

		/// <summary>
		/// Returns screen coordinates of the selection's range; width and height are read but
		/// unused.
		/// </summary>
		public Point Visual_CaretPosition()
		{
			int left;
			int top;
			int width;
			int height;
			// If GetPoint fails, the exception propagates and the previous position is kept.
			Accessor.WorkWithSelection(selection =>
			{
				selection.Application.SafeComUseWithoutRelease(application =>
				{
					application.ActiveWindow.SafeComRelease(window =>
					{
						window.GetPoint(out left, out top, out width, out height, selection.Range);
						mCaretPosition.X = left;
						mCaretPosition.Y = top;
					});
				});
			});

			return mCaretPosition;
		}

		/// <summary>
		/// Always zero; callers get no caret height from this sampler.
		/// </summary>
		public int Visual_CaretHeight()
		{
			return 0;
		}
	}
}
