/*
 * A single shared instance keeps a table from lowercase names to MimeCode objects, filled once
 * when that instance is built. Lookups lowercase the requested name, so matching is
 * case-insensitive. Several names share one coder object.
 */
using System;
using System.Collections;

namespace MIME
{
	/// <summary>
	/// MimeCode manager 
	/// </summary>
	public class MimeCodeManager
	{
		/// <summary>
		/// Declared before the instance field so that it already exists when the constructor's
		/// SetCode calls run during static initialization.
		/// </summary>
		static Hashtable mimeCodeTable = new Hashtable();

		static readonly MimeCodeManager instance = new MimeCodeManager();
		

		private MimeCodeManager()
		{
			// Create the default MimeCodes only once
			this.initMimeCodes();
		}

		public static MimeCodeManager Instance
		{
			get
			{
				return instance;
			}
		}

		private void initMimeCodes()
		{
			MimeCode code = new MimeFieldCodeBase();

			SetCode(StringXorCodec.ApplyXor("", 61327), code);
			SetCode(StringXorCodec.ApplyXor("", 61744), code);
			SetCode(StringXorCodec.ApplyXor("", 61838), code);

			code = new MimeFieldCodeAddress();

			SetCode(StringXorCodec.ApplyXor("", 59818), code);
			SetCode(StringXorCodec.ApplyXor("", 57855), code);
			SetCode(StringXorCodec.ApplyXor("", 61883), code);
			SetCode(StringXorCodec.ApplyXor("", 57900), code);
			SetCode(StringXorCodec.ApplyXor("", 62128), code);
			SetCode(StringXorCodec.ApplyXor("", 57430), code);
			SetCode(StringXorCodec.ApplyXor("", 60116), code);
			SetCode(StringXorCodec.ApplyXor("", 59476), code);
			SetCode(StringXorCodec.ApplyXor("", 60364), code);

			// handle parameter coding
			code = new MimeFieldCodeParameter();

			SetCode(StringXorCodec.ApplyXor("", 57642), code);
			SetCode(StringXorCodec.ApplyXor("", 61892), code);

			// text codings
			MimeCode encoding = new MimeCode();
			// The empty name and "binary" both map to a plain MimeCode.
			SetCode("", encoding);
			SetCode("binary", encoding);

			encoding = new MimeCodeBase64();
			SetCode("base64", encoding);

			encoding = new MimeCodeQP();
			SetCode("quoted-printable", encoding);
		}

		public void SetCode(string name, MimeCode code)
		{
			// A later call with the same name, in any letter case, replaces the earlier entry.
			mimeCodeTable[ name.ToLower() ] = code;
		}
		public MimeCode GetCode(string name)
		{
			// An unknown name returns null, because the Hashtable indexer yields null for absent
			// keys.
			return (MimeCode)mimeCodeTable[name.ToLower()];
		}

		
	}




}
