/*
 * Checks MessageForCode's two paths: a code in its table gets its own text, and any code outside
 * it, negative or positive, falls back to "BRANERA error: " plus the number.
 */
using ValdaRix.Common.Logger;
using Xunit;

namespace Logger.Tests
{
	public class BraneraErrorsTests
	{
		[Fact]
		public void MessageForCode_InsideTable_BaseAndOutside()
		{
			Assert.Equal("Success!", BraneraErrors.MessageForCode(BraneraErrors.WAR_SUCCESS));
			Assert.NotEqual("BRANERA error: -1008", BraneraErrors.MessageForCode(BraneraErrors.WAR_FILE_NOT_FOUND));
			Assert.Equal("BRANERA error: -99999", BraneraErrors.MessageForCode(-99999));
			Assert.Equal("BRANERA error: 5", BraneraErrors.MessageForCode(5));
		}
	}
}
