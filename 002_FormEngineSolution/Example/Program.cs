/*
 * Checks a JSON instance against a schema and round-trips it through form-key encryption. The
 * schema and instance paths come from the first two arguments, or else from files beside the
 * executable. The program returns 1 if reading, deserializing or serializing throws, and 0 once
 * the key round trip has printed. What gets encrypted is the re-serialized instance text, not the
 * raw file, so the decrypted output should match the written-back form.
 */
using System;
using System.IO;
using JsonEngine;
using FormEngine.Security;

namespace FormEngineExample
{
	// reads a schema and an instance, validates and writes the instance back,
	// then encrypts it to a form key pair (as the app saves a complete form) and decrypts it again
	class Program
	{
		static int Main(string[] args)
		{
			string schema_file = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "person.schema.json");
			string instance_file = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "person.json");
			string instance = string.Empty;
			try
			{
				JsonSchemaObject schema = new JsonSchemaEngine().Deserialize(File.ReadAllText(schema_file));
				JsonInstanceEngine instance_engine = new JsonInstanceEngine();
				instance = instance_engine.Serialize(instance_engine.Deserialize(schema, File.ReadAllText(instance_file)));
			}
			catch (Exception e)
			{
				Console.WriteLine("Invalid: " + e.Message);
				return 1;
			}
			Console.WriteLine("Valid; written back:" + instance);

			DHKeyPair form_pair = new DHKeyManager().GenerateKeyPair();
			string private_key_file = Path.Combine(Path.GetTempPath(), "person" + SecUtiltity.PrivateKeyExtention);
			SecUtiltity.WriteKeyToFile(private_key_file, form_pair.GetPrivateKey());
			EncryptedObject encrypted = SecUtiltity.MakeEncrypted(SecUtiltity.GetFileKey(form_pair.GetPublicKey()), instance);
			Console.WriteLine("Encrypted: " + encrypted.EncryptedData.Substring(0, 32) + "... signature " + encrypted.DataSignature);
			// The private key is read back from the temp file rather than taken from form_pair, so
			// this step also exercises the key file that WriteKeyToFile wrote.
			Console.WriteLine("Decrypted:" + SecUtiltity.MakeDescrypted(File.ReadAllBytes(private_key_file), encrypted.PublicKey, encrypted.EncryptedData, encrypted.DataSignature));
			return 0;
		}
	}
}
