using System.IO;
using QUATETRA.Common;
using Xunit;

namespace Foundation.Tests
{
	public class CommonTests
	{
		[Fact]
		public void DefinitionCollectionRoundTrip()
		{
			CDefinitionCollection definitions = new CDefinitionCollection();
			CDefinition definition = new CDefinition();
			definition.Name = "First";
			definition.Description = "The first one";
			definitions.Add(definition);
			string strFile = Path.GetTempPath() + "\\defs.xml";
			Assert.True(definitions.Save(strFile));
			CDefinitionCollection loaded = new CDefinitionCollection();
			Assert.True(loaded.Load(strFile));
			Assert.Equal(1, loaded.Count);
			Assert.Equal("The first one", loaded.Find("First").Description);
		}
	}
}
