using Components;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Components.Tests
{
    public class DateTextboxTests
    {
        [Fact]
        public void DateIsComposedFromTheInnerBoxes()
        {
            obneniaDateTextbox box = new obneniaDateTextbox();
            box.Date = "1402/5/3";
            Assert.Equal("1402/05/03", box.Date);
        }
    }
}
