using JsonEngine;
using Xunit;

namespace TALVAVAN.Tests
{
	public class EngineTests
	{
		[Fact]
		public void E1_SchemaReadsAndWritesBack()
		{
			var engine = new JsonSchemaEngine();
			var schema = engine.Deserialize("{\"type\":\"object\",\"properties\":{\"name\":{\"type\":\"string\"}},\"required\":[\"name\"]}");
			Assert.NotNull(schema);
			var again = new JsonSchemaEngine().Deserialize(new JsonSchemaEngine().Serialize(schema));
			Assert.NotNull(again);
		}
	}
}
