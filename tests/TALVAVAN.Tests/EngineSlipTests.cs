using System.Text.Json;
using JsonEngine;
using Xunit;

namespace TALVAVAN.Tests
{
	// Issue 3: valid draft-4 input that crashed or came back wrong; one test per slip.
	public class EngineSlipTests
	{
		static JsonSchemaObject Schema(string json) => new JsonSchemaEngine().Deserialize(json);

		static string Norm(string json) => JsonSerializer.Serialize(JsonDocument.Parse(json).RootElement);

		// Reads the instance against the schema and writes it back, normalised.
		static string ReadBack(string schema, string instance)
		{
			var read = new JsonInstanceEngine().Deserialize(Schema(schema), instance);
			return read == null ? null : Norm(new JsonInstanceEngine().Serialize(read));
		}

		[Theory]
		[InlineData(-1.0)]
		[InlineData(0.0)]
		public void S01_MultipleOfParameterMustBePositive(double multiple_of) =>
			Assert.Throws<ArgumentException>(() => new JsonSchemaObject("n", JSON_TYPE.NUMBER, null, null, multiple_of, "", false));

		[Fact]
		public void S02_AdditionalItemsSchemaCoversEveryExtraItem() =>
			Assert.Equal(Norm("""{"t":["a","b",3,4]}"""), ReadBack("""{"type":"object","properties":{"t":{"type":"array","items":[{"type":"string"},{"type":"string"}],"additionalItems":{"type":"integer"}}}}""", """{"t":["a","b",3,4]}"""));

		[Fact]
		public void S03_ArrayWithoutItemsTakesAnyItems() =>
			Assert.Equal(Norm("""{"t":[1,2]}"""), ReadBack("""{"type":"object","properties":{"t":{"type":"array"}}}""", """{"t":[1,2]}"""));

		[Fact]
		public void S04_InstanceShorterThanTupleIsRead() =>
			Assert.Equal(Norm("""{"t":["x"]}"""), ReadBack("""{"type":"object","properties":{"t":{"type":"array","items":[{"type":"string"},{"type":"integer"}]}}}""", """{"t":["x"]}"""));
	}
}
