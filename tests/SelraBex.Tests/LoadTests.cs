/*
 * Opens the viewer on its default study and checks that it loaded seven images grouped into
 * series: the first image's series holds four images, and the last image is at series position 4.
 */
using System.Linq;
using ValdaRix.Applications.SelraBex;
using Xunit;

namespace SelraBex.Tests
{
	public class LoadTests
	{
		[Fact]
		public void OpensStudyIntoSeries()
		{
			SelraBexForm form = Viewer.Open();
			try
			{
				var images = Viewer.Screen(form).Images;
				Assert.Equal(7, images.Count);
				var first = (DCSDicomImage)images[0];
				var last = (DCSDicomImage)images[6];
				Assert.Equal(4, first.SeriesTag.ImageCount);
				Assert.Equal(4, last.SeriesTag.SeriesPos);
				Assert.True(first.IsLoaded);
			}
			finally { form.Dispose(); }
		}
	}
}
