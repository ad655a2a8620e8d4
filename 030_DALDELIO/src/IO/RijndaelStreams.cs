using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

/// <summary>
/// This class implements a strong AES/CBC encryption using Rijndael.
/// </summary>
// Этот класс реализует хорошую AES / CBC-шифрования с помощью Rijndael
namespace DALDELIO.IO {

	public class RijndaelStreams {

		/// <summary>
		/// The attribute for setting teh password for AES encryption or decryption of streams.
		/// </summary>
		// Свойство для установления пароля AES шифрования или дешифрования потоков
		public string Password {
			get;
			set;
		}

		/// <summary>
		/// Create a new instance of the RijndaelStreams class using the specified password.
		/// </summary>
		/// <param name="password">
		/// The string value with teh password for AES encryption or decryption of streams.
		/// </param>
		// Создать новый экземпляр класса RijndaelStreams использованием указанного пароля
		// 'password'	строка значение с пароля для AES шифрования или дешифрования потоков
		public RijndaelStreams(string password) {
			Password = password;
		}

		/// <summary>
		/// Create a new instance of the RijndaelStreams class using the default password.
		/// </summary>
		// Создать новый экземпляр класса RijndaelStreams использованием пароля по умолчанию
		public RijndaelStreams() : this("#DEFAULT_PASSWORD_PLACEHOLDER#"){
		}

		/// <summary>
		/// Encrypt the specified input stream using the password. Output is another stream.
		/// </summary>
		/// <param name="input">
		/// A <see cref="Stream"/> that can be not encrypted.
		/// </param>
		/// <returns>
		/// A <see cref="Stream"/> that is encrypted.
		/// </returns>
		// Входной поток 'input' шифруется с помощью пароля. Выход - другой поток.
		public Stream Encrypt(Stream input) {
			if(input == null)
				return null;
			
			// Read stream
			input = Read(input);

			MemoryStream outputStream = new MemoryStream();

			// AES encryption scheme
			byte[] IV = GenerateRandomBytes(16);
			byte[] salt = GenerateRandomBytes(16);

			SymmetricAlgorithm enc = CreateRijndael(Password, salt);
			enc.IV = IV;

			// To avoid corrupted file, compute the hash value
			// before writing it to output stream after encrypting
			outputStream.Write(IV, 0, IV.Length);
			outputStream.Write(salt, 0, salt.Length);

			HashAlgorithm hash = SHA256.Create();
			using (CryptoStream outputCryptStream = new CryptoStream(outputStream, enc.CreateEncryptor(), CryptoStreamMode.Write)) {
				using (CryptoStream hashStream = new CryptoStream(Stream.Null, hash, CryptoStreamMode.Write)) {
					BinaryWriter stmOutput = new BinaryWriter(outputCryptStream);
					// The encrypted body is length (8 bytes), tag (8 bytes), payload, then the
					// 32-byte SHA-256 of the payload. Decrypt reads the fields in the same order.
					// For a 100-byte input, 148 bytes are PKCS7-padded to 160, so the result is
					// 192 bytes.
					stmOutput.Write(input.Length);
					stmOutput.Write(TAG_ID);
					byte[] buffer = new byte[BUFF_SIZE];
					int sz;
					while ((sz = input.Read(buffer, 0, buffer.Length)) != 0) {
						outputCryptStream.Write(buffer, 0, sz);
						hashStream.Write(buffer, 0, sz);
					}
					// hash.Hash is only final after the hashing stream is closed.
					hashStream.Flush();
					hashStream.Close();
					buffer = hash.Hash;
					outputCryptStream.Write(buffer, 0, buffer.Length);
					outputCryptStream.Flush();
					// Closing writes the last padded block and also closes outputStream. ToArray
					// still works on a closed MemoryStream, hence the copy below.
					outputCryptStream.Close();
				}
			}

			outputStream = new MemoryStream(outputStream.ToArray());
			outputStream.Position = 0;

			return outputStream;
		}

		/// <summary>
		/// Decrypt the specified input stream using the password. Output is another stream.
		/// </summary>
		/// <param name="input">
		/// A <see cref="Stream"/> that must be encrypted.
		/// </param>
		/// <returns>
		/// A <see cref="Stream"/> that is decrypted.
		/// </returns>
		// Входной поток 'input' дешифруется с помощью пароля. Выход - другой поток
		public Stream Decrypt(Stream input) {
			if (input == null)
				return null;
			
			MemoryStream outputStream = new MemoryStream();

			// AES decryption scheme
			byte[] IV = Read(input, 16);
			byte[] salt = Read(input, 16);

			SymmetricAlgorithm enc = CreateRijndael(Password, salt);
			enc.IV = IV;

			// To avoid corrupted file, compute the hash value
			// after writing it to output stream after decrypting
			HashAlgorithm hash = SHA256.Create();
			using (CryptoStream inputCryptStream = new CryptoStream(input, enc.CreateDecryptor(), CryptoStreamMode.Read)) {
				using (CryptoStream hashStream = new CryptoStream(Stream.Null, hash, CryptoStreamMode.Write)) {
					BinaryReader stmInput = new BinaryReader(inputCryptStream);
					long size = stmInput.ReadInt64();
					ulong tag = stmInput.ReadUInt64();
					// A wrong password decrypts to a different tag, so it fails here before any
					// payload is copied.
					if (TAG_ID != tag) {
						throw new IOException("Invalid encryption tag - data corrupted or wrong sink used!");
					}

					byte[] buffer = new byte[BUFF_SIZE];
					int sz;
					// The stored size bounds the copy, so the trailing hash never reaches the
					// output. An early end breaks out here and then makes the hash read below
					// throw.
					while (size > 0) {
						sz = (int)Math.Min(size, buffer.Length);
						if ((sz = inputCryptStream.Read(buffer, 0, sz)) == 0) {
							break;
						}
						outputStream.Write(buffer, 0, sz);
						hashStream.Write(buffer, 0, sz);
						size -= sz;
					}

					hashStream.Flush();
					hashStream.Close();

					byte[] testHash = hash.Hash;
					byte[] stmHash = Read(inputCryptStream, testHash.Length);
					int offset = stmHash.Length - testHash.Length;
					for (int i = 0; i < testHash.Length; i++) {
						if (testHash[i] != stmHash[offset + i]) {
							throw new IOException("Invalid hashing value - data corrupted!");
						}
					}
				}
			}

			outputStream.Position = 0;

			return outputStream;
		}

		#region Auxiliary methods

		/// <summary>
		/// Stream.Read may return fewer bytes than asked, so this loops until count bytes are read
		/// and throws on a premature end.
		/// </summary>
		byte[] Read(Stream input, int count) {
			byte[] data = new byte[count];
			int offset = 0;

			while (count > 0) {
				int n = input.Read(data, offset, count);
				if (n <= 0) {
					throw new IOException("End of stream encountered before reading all bytes");
				}
				count -= n;
				offset += n;
			}

			return data;
		}

		// There was a bug in using ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream:
		// a call to Read, does not fill the whole buffer available!! So this method is need in place of a
		// call to Stream.CopyTo(Stream).
		MemoryStream Read(Stream input) {
			MemoryStream ms = new MemoryStream();
			byte[] buffer = new byte[5 * 1024];
			int size;

			while ((size = input.Read(buffer, 0, buffer.Length)) > 0) {
				ms.Write(buffer, 0, size);
			}
			ms.Position = 0;

			return ms;
		}

		SymmetricAlgorithm CreateRijndael(string password, byte[] salt) {
			// The same password and salt always give the same key, which is why the salt is stored
			// with the data.
			PasswordDeriveBytes keyGen = new PasswordDeriveBytes(password, salt, "SHA256", 1000);
			SymmetricAlgorithm enc = Rijndael.Create();
			// KeySize is set before Key so that the 32-byte key is accepted.
			enc.KeySize = 256;
			enc.Key = keyGen.GetBytes(32);
			enc.Padding = PaddingMode.PKCS7;

			return enc;
		}

		byte[] GenerateRandomBytes(int count) {
			byte[] nonce = new byte[count];
			RANDOM.GetBytes(nonce);

			return nonce;
		}

		#endregion

		#region Fields

		// Generator for random bytes
		static RandomNumberGenerator RANDOM = new RNGCryptoServiceProvider();

		// TAG_ID used to validate the decryption status
		const ulong TAG_ID = 14708758719507072174UL;
		/// <summary>
		/// 0x20000 is 131072 bytes per read.
		/// </summary>
		const int BUFF_SIZE = 0x20000;

		#endregion

	}

}
