/*
 * Builds a UBL invoice from a bill's data rows, item list and name=value configuration entries,
 * writes it to disk, hashes its canonical form with SHA-256, signs that digest with a secp256k1
 * key and assembles XAdES signature data. Create_ubl_simple drives the whole path, calling
 * C14N_256Hash, ECDSA_Sign2, SignDocument2 (which calls AddXAdESProperties), fatoora_sign and
 * fatoora_request_json in that order, with get_config supplying paths and supplier details. Steps
 * hand work to each other through files named from the bill id, bill date and one random number.
 * When a signed file appears, the run ends with SQL updates to sys_conf and bills. Field ff is set
 * only by Create_ubl_simple, yet every catch block that logs uses it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using DB;
using QRCoder;
using DataSet = System.Data.DataSet;
using X509Certificate = System.Security.Cryptography.X509Certificates.X509Certificate;
using System.Xml.Schema;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.X509.Extension;

/// <summary>
/// Between calls, the instance keeps only ff and key_. Each Create_ubl_simple call builds, writes
/// and signs one invoice from its own arguments.
/// </summary>
public class ubl_xml
{
    /// <summary>
    /// Logging target for every catch block that logs. It is assigned only from the f argument of
    /// Create_ubl_simple, since the constructor leaves it unset, so the other methods log only
    /// after that call has run on the same instance.
    /// </summary>
    DB.fun ff;

    /// <summary>
    /// Becomes the ds:Signature Id in SignDocument2 and the Target of xades:QualifyingProperties in
    /// AddXAdESProperties, so the two always carry the same text.
    /// </summary>
    private const string SignatureId = "signature";
    /// <summary>
    /// Id given to xades:SignedProperties. The reference URI in AddXAdESProperties spells the same
    /// text as a literal, so renaming this constant alone would leave that reference pointing at an
    /// Id that no longer exists.
    /// </summary>
    private const string SignaturePropertiesId = "xadesSignedProperties";
    /// <summary>
    /// Receives the public key blob exported by the most recent ECDSA_Sign call on this instance.
    /// </summary>
    private byte[] key_;
    public ubl_xml()
    {
    }
    /// <summary>
    /// Returns the inclusive canonical form of an XML string after turning CRLF into LF and
    /// deleting three self-closing placeholder elements. Any failure, including null or empty
    /// input, is logged through ff and gives null.
    /// </summary>
    public string C14N(string text) {
        try
        {
            // Normalizing line endings first means a text saved with CRLF and the same text with
            // LF give the same canonical result.
            text = text.Replace("\r\n", "\n");
            // These exact strings only match self-closing elements written with a space before the
            // slash. An element with content or attributes is left in place.
            text = text.Replace("<cac:AdditionalDocumentReference />", "");
            text = text.Replace("<cac:Signature />", "");
            text = text.Replace("<ext:UBLExtensions />", "");
            XmlDocument doc = new XmlDocument();
            // Whitespace is kept so the indentation written with get_xml_write_setting stays part
            // of the canonical text and of any hash taken over it.
            doc.PreserveWhitespace = true;
            doc.LoadXml(text);

            // XmlDsigC14NTransform is canonical XML 1.0 without comments: attribute order and
            // namespace declarations are normalized and empty elements become start/end tag pairs.
            XmlDsigC14NTransform transform = new XmlDsigC14NTransform();
            transform.LoadInput(doc);
            Stream stream = (Stream)transform.GetOutput(typeof(Stream));
            StreamReader reader = new StreamReader(stream);
            string canonicalizedText = reader.ReadToEnd();
            return canonicalizedText;
        }
        catch (Exception ex)
        {
            ff.insert_log("C14N_error:" + ex.Message + ":" + ex.GetType() + ":" + ex.InnerException);
        }
        return null;
    }
    /// <summary>
    /// Hashes, with SHA-256, the same canonical text that C14N produces, encoded as UTF-8 without a
    /// BOM. With type_bytes 1 it returns the 32 raw digest bytes. Any other value returns the
    /// 64-character lowercase hex text of the digest as UTF-8 bytes. Create_ubl_simple calls it
    /// twice on one string to get both forms.
    /// </summary>
    public byte[] C14N_256Hash(string text, int type_bytes = 0)
    {      
        try
        {
            // Null or empty input ends as null: null fails at the first Replace and empty text
            // fails in LoadXml, and both land in the catch block.
            text = text.Replace("\r\n", "\n");
            text = text.Replace("<cac:AdditionalDocumentReference />", "");
            text = text.Replace("<cac:Signature />", "");
            text = text.Replace("<ext:UBLExtensions />", "");
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(text);

            XmlDsigC14NTransform transform = new XmlDsigC14NTransform();
            transform.LoadInput(doc);
            Stream stream = (Stream)transform.GetOutput(typeof(Stream));
            StreamReader reader = new StreamReader(stream);
            string canonicalizedText = reader.ReadToEnd();

            UTF8Encoding encoding = new UTF8Encoding(false);
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            using (SHA256Managed sha256 = new SHA256Managed())
            {
                var hash = sha256.ComputeHash(encoding.GetBytes( canonicalizedText));

                // Hex form example: digest bytes 0xAB 0x01 … become "ab01…", whose UTF-8 bytes are
                // 0x61 0x62 0x30 0x31 …. So 32 digest bytes always give 64 text bytes.
                string value = string.Empty;
                foreach (byte b in hash)
                {
                    value += b.ToString("x2");
                }

                byte[] bytes = Encoding.UTF8.GetBytes(value);
                if (type_bytes == 1)
                {
                    return hash;
                }
                else
                {
                    return bytes;
                }
            }
                        
        }
        catch (Exception ex)
        {
            ff.insert_log("C14N_256Hash_Base64_error:" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Works like C14N_256Hash, but canonicalizes the text exactly as given, without the
    /// line-ending change or the placeholder removal. It hashes the transform's output stream
    /// directly. The type_bytes choice and the null result on failure are the same.
    /// </summary>
    public byte[] C14N_256Hash2(string text, int type_bytes = 0)
    {
        try
        {
            XmlDsigC14NTransform transform = new XmlDsigC14NTransform();            
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(text);
            transform.LoadInput(doc); 
            
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            using (SHA256Managed sha256 = new SHA256Managed())
            {
                // Passing the stream to ComputeHash hashes the transform's own UTF-8 output, with
                // no string decoding and re-encoding in between.
                Stream stream = (Stream)transform.GetOutput(typeof(Stream));
                var hash = sha256.ComputeHash(stream);

                string value = string.Empty;
                foreach (byte b in hash)
                {
                    value += b.ToString("x2");
                }

                byte[] bytes = Encoding.UTF8.GetBytes(value);
                if (type_bytes == 1)
                {
                    return hash;
                }
                else
                {
                    return bytes;
                }
            }

        }
        catch (Exception ex)
        {
            ff.insert_log("C14N_256Hash_Base64_error:" + ex.Message);
        }
        return null;
    }
    /// <summary>
    /// Returns the uppercase hex text of the MD5 digest as UTF-8 bytes, always 32 bytes long. The
    /// input is encoded as ASCII, so any non-ASCII character is hashed as '?'.
    /// </summary>
    public byte[] CreateMD5(string input)
    {
        // Use input string to calculate MD5 hash
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hashBytes = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < hashBytes.Length; i++)
            {
                sb.Append(hashBytes[i].ToString("X2"));
            }
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            return bytes;
        }
    }
    /// <summary>
    /// Turns bytes into lowercase two-digit hex text and returns that text's UTF-8 bytes, doubling
    /// the length: {0x0F, 0xA0} becomes the bytes of "0fa0". An empty array gives an empty array.
    /// </summary>
    public byte[] x2_bytes(byte[] crypto)
    {
        string value = string.Empty;
        foreach (byte b in crypto)
        {
            value += b.ToString("x2");
        }
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        return bytes;
    }
    /// <summary>
    /// SHA-256 of the UTF-8 bytes of a string, and null or empty text returns null. With type_bytes
    /// 1 it returns the raw 32-byte digest, and any other value gives the 64-byte lowercase hex
    /// text. AddXAdESProperties uses the hex form for the certificate digest.
    /// </summary>
    public byte[] sha_256(string text, int type_bytes = 0)
    {       
        try
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            using (SHA256 sha256 = SHA256.Create())
            {
                var textData = Encoding.UTF8.GetBytes(text);
                string value = string.Empty;
                var hash = sha256.ComputeHash(textData);

                foreach (byte b in hash)
                {
                    value += b.ToString("x2");
                }

                byte[] bytes = Encoding.UTF8.GetBytes(value);
                if (type_bytes == 1)
                {
                    return hash;
                }
                else
                {
                    return bytes;
                }
            }

        }
        catch (Exception ex)
        {
            ff.insert_log("sha_256_error:" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Same as the string overload, but hashes the given bytes directly. An empty array returns
    /// null. A null array throws on Length, which the catch block logs before returning null.
    /// </summary>
    public byte[] sha_256(byte[] textData,int type_bytes = 0)
    {
        try
        {
            if (textData.Length == 0)
            {
                return null;
            }
            using (SHA256 sha256 = SHA256.Create())
            {
                string value = string.Empty;
                var hash = sha256.ComputeHash(textData);

                foreach (byte b in hash)
                {
                    value += b.ToString("x2");
                }

                byte[] bytes = Encoding.UTF8.GetBytes(value);
                if (type_bytes == 1)
                {
                    return hash;
                }
                else
                {
                    return bytes;
                }
            }
        }
        catch (Exception ex)
        {
            ff.insert_log("sha_256_error:" + ex.Message);
        }
        return null;
    }
    /// <summary>
    /// Loads a certificate file and returns its raw DER certificate bytes. On failure it logs the
    /// message, path and exception type and returns null.
    /// </summary>
    private byte[] get_private_key( string cert_path)
    {
        try
        {
            X509Certificate x509 = X509Certificate.CreateFromCertFile(cert_path);
            return x509.GetRawCertData();
        }
        catch (Exception ex)
        {
            ff.insert_log(ex.Message + ":" + cert_path + ":" + ex.GetType());
        }
        return null;
    }
    /// <summary>
    /// Reads a whole file as a CSP key blob and imports it, so the key from the blob replaces the
    /// 2048-bit key the constructor asks for. Errors are not caught here and reach the caller.
    /// </summary>
    private RSACryptoServiceProvider CreateRSAFromFile(string filename)
    {
        // Load the CSP blob from the file.
        byte[] data = null;
        using (FileStream fs = File.Open(filename, FileMode.Open,
            FileAccess.Read, FileShare.Read))
        {
            // The buffer is sized from the file length, and the file is read into it with a single
            // Read call.
            data = new byte[fs.Length];
            fs.Read(data, 0, data.Length);
        }
        // Initialize a new CSP with a 2048 bit key size and use
        // the random container name.
        RSACryptoServiceProvider rsa =
            new RSACryptoServiceProvider(2048);
        // Import the CSP blob.
        rsa.ImportCspBlob(data);
        return rsa;
    }
    /// <summary>
    /// Resolves fileName against the web application root through HttpContext.Current, so it only
    /// works while a request context exists. A missing file throws to the caller.
    /// </summary>
    public X509Certificate2 GetCertificateFromFile(string fileName)
    {
        string path = System.Web.HttpContext.Current.Server.MapPath("~");

        X509Certificate x509 = X509Certificate.CreateFromCertFile(path + "\\" + fileName);
        var cert = new X509Certificate2(x509);
        return cert;
    }
    /// <summary>
    /// Returns the certificate's public key as the hex string from GetPublicKeyString. If the file
    /// cannot be loaded, it logs and returns an empty string.
    /// </summary>
    private string get_public_key(string cert_path)
    {
        string value = "";
        try{
            X509Certificate x509 = X509Certificate.CreateFromCertFile(cert_path);
            value = x509.GetPublicKeyString();

        }
        catch (Exception ex)
        {
            ff.insert_log(ex.Message + ":" + cert_path + ":" + ex.GetType());
        }
        return value;
    }
    /// <summary>
    /// Builds an enveloped XAdES signature with a whole-document reference plus the
    /// signed-properties reference. After computing, it puts sign_hash in as SignatureValue and
    /// hash_invoice in as the first reference's digest, both produced earlier by Create_ubl_simple.
    /// On any exception it logs and returns null.
    /// </summary>
    private SignedXml SignDocument2(string text, X509Certificate2 certificate, byte[] sign_hash, byte[] hash_invoice)
    {
        try
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(text);

            var xadesSignedXml = new XadesSignedXml(xmlDoc);
            xadesSignedXml.Signature.Id = SignatureId;

            // Maps the C14N 1.1 algorithm URI to the 1.0 transform class in CryptoConfig. This
            // registration applies to the whole process.
            CryptoConfig.AddAlgorithm(
                typeof(XmlDsigC14NTransform),
                "http://www.w3.org/2006/12/xml-c14n11");
            RSA rsa = RSA.Create();
            RSAParameters rsaKeyInfo = new RSAParameters();

            rsaKeyInfo = rsa.ExportParameters(false);
            rsaKeyInfo.Modulus = certificate.GetPublicKey();

            // The certificate's private key signs when the certificate has one; otherwise the RSA
            // instance created above is used.
            xadesSignedXml.SigningKey = certificate.HasPrivateKey ? certificate.PrivateKey : rsa;

            // An empty Uri selects the whole document, and the enveloped-signature transform
            // leaves the ds:Signature element out of what is digested. Because it is added first,
            // this is References[0], the reference whose digest is replaced below.
            var invoiceReference = new Reference { Uri = "", Id = "invoiceSignedData" };
            invoiceReference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            xadesSignedXml.AddReference(invoiceReference);

            // add the certificate to key info
            var keyInfo = new KeyInfo();
            // KeyInfo carries the certificate as X509Data, so the signature XML includes the
            // certificate in Base64.
            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            xadesSignedXml.KeyInfo = keyInfo;

            // creating all the XAdES properties
            AddXAdESProperties(xmlDoc, xadesSignedXml, certificate);

            // computing signature
            xadesSignedXml.ComputeSignature();
            // Assigned after ComputeSignature, so the object keeps sign_hash from ECDSA_Sign2 as
            // its SignatureValue instead of the value ComputeSignature produced.
            xadesSignedXml.Signature.SignatureValue = sign_hash;


            (xadesSignedXml.Signature.SignedInfo.References[0] as Reference).DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";


            (xadesSignedXml.Signature.SignedInfo.References[0] as Reference).DigestValue = hash_invoice;

            

            return xadesSignedXml;
        }
        catch (Exception ex)
        {
            ff.insert_log("SignDocument2_error=" + ex.Message + "\n" + ex.GetType() + "\n" + ex.InnerException);
        }
        return null;
    }
    /// <summary>
    /// Adds the second reference, to #xadesSignedProperties, and a DataObject holding
    /// xades:QualifyingProperties. Its nesting is SignedProperties &gt; SignedSignatureProperties
    /// &gt; SigningTime plus SigningCertificate &gt; Cert &gt; CertDigest and IssuerSerial. All
    /// elements are created from the invoice document passed in.
    /// </summary>
    private void AddXAdESProperties(XmlDocument document, XadesSignedXml xadesSignedXml, X509Certificate2 signingCertificate)
    {
        // The Type URI marks this reference as pointing at XAdES signed properties. Being added
        // after the whole-document reference, it becomes References[1].
        var signedPropertiesReference = new Reference { Uri = "#" + "xadesSignedProperties", Type = "http://uri.etsi.org/01903#SignedProperties" };

        xadesSignedXml.AddReference(signedPropertiesReference);

        // creating the object containing the XAdES properties
        var objectElement = document.CreateElement("Object", SignedXml.XmlDsigNamespaceUrl);

        // qualifying properties
        var qualifyingPropertiesElement = document.CreateElement("xades", "QualifyingProperties", "http://uri.etsi.org/01903/v1.3.2#");
        // Target is the bare Id without a leading '#', the same text SignDocument2 sets as
        // Signature.Id.
        qualifyingPropertiesElement.SetAttribute("Target", SignatureId);
        objectElement.AppendChild(qualifyingPropertiesElement);

        // signed properties
        var signedPropertiesElement2 = document.CreateElement("xades", "SignedProperties", "http://uri.etsi.org/01903/v1.3.2#");
        signedPropertiesElement2.SetAttribute("Id", SignaturePropertiesId);
        qualifyingPropertiesElement.AppendChild(signedPropertiesElement2);

        var signedSignaturePropertiesElement = document.CreateElement("xades", "SignedSignatureProperties", "http://uri.etsi.org/01903/v1.3.2#");
        signedPropertiesElement2.AppendChild(signedSignaturePropertiesElement);

        // signing time
        var signingTimeElement = document.CreateElement("xades", "SigningTime", "http://uri.etsi.org/01903/v1.3.2#");
        // The sortable format plus a literal Z gives UTC time as yyyy-MM-ddTHH:mm:ssZ without
        // fractional seconds. It is taken at signing time, so two runs over the same invoice
        // differ here.
        signingTimeElement.InnerText = DateTime.UtcNow.ToString("s") + "Z";
        signedSignaturePropertiesElement.AppendChild(signingTimeElement);

        // certificate reference
        var signingCertificateElement = document.CreateElement("xades", "SigningCertificate", "http://uri.etsi.org/01903/v1.3.2#");
        signedSignaturePropertiesElement.AppendChild(signingCertificateElement);

        var certElement = document.CreateElement("xades", "Cert", "http://uri.etsi.org/01903/v1.3.2#");
        signingCertificateElement.AppendChild(certElement);

        var certDigestElement = document.CreateElement("xades", "CertDigest", "http://uri.etsi.org/01903/v1.3.2#");
        certElement.AppendChild(certDigestElement);

        string dsNamespaceUri = "http://www.w3.org/2000/09/xmldsig#";
        var digestMethodElement = document.CreateElement("ds", "DigestMethod", dsNamespaceUri);
        XmlAttribute algorithmAttribute = document.CreateAttribute("Algorithm");
        algorithmAttribute.InnerText = "http://www.w3.org/2001/04/xmlenc#sha256";
        digestMethodElement.Attributes.Append(algorithmAttribute);
        certDigestElement.AppendChild(digestMethodElement);
        
        var digestValueElement = document.CreateElement("ds", "DigestValue", dsNamespaceUri);
        // Digest chain: certificate DER → Base64 text → SHA-256 over that text's UTF-8 bytes →
        // 64-character lowercase hex → Base64 of those 64 bytes. The stored value is therefore
        // always 88 characters long, not the 44 characters of a Base64 raw digest.
        digestValueElement.InnerText = Convert.ToBase64String( sha_256(Convert.ToBase64String(signingCertificate.RawData), 0));
        certDigestElement.AppendChild(digestValueElement);

        var issuerSerialElement = document.CreateElement("xades", "IssuerSerial", "http://uri.etsi.org/01903/v1.3.2#");
        certElement.AppendChild(issuerSerialElement);

        var x509IssuerNameElement = document.CreateElement("ds", "X509IssuerName", dsNamespaceUri);
        // Issuer is written as the .NET distinguished-name string of the certificate issuer,
        // unchanged.
        x509IssuerNameElement.InnerText = signingCertificate.Issuer;
        issuerSerialElement.AppendChild(x509IssuerNameElement);

        var x509SerialNumberElement = document.CreateElement("ds", "X509SerialNumber", dsNamespaceUri);
        // SerialNumber is hex text, and ToDecimalString rewrites it in base ten.
        x509SerialNumberElement.InnerText = ToDecimalString(signingCertificate.SerialNumber);
        issuerSerialElement.AppendChild(x509SerialNumberElement);

        // add the object containing the properties
        var dataObject = new DataObject();
        // SelectNodes(".") yields a list holding only the QualifyingProperties element, so the
        // DataObject wraps that element as its content.
        dataObject.Data = qualifyingPropertiesElement.SelectNodes(".");
        xadesSignedXml.AddObject(dataObject);
    }
    /// <summary>
    /// Parses hexadecimal serial text as a BigInteger and prints it in base ten with invariant
    /// culture, so "1A" gives "26". Text that is not valid hex is returned unchanged.
    /// </summary>
    static string ToDecimalString(string serialNumber)
    {
        //convert serialnumber to decimal
        System.Numerics.BigInteger number;
        if (System.Numerics.BigInteger.TryParse(serialNumber, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out number))
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            return serialNumber;
        }
    }
    /// <summary>
    /// This builder and the eight after it differ only in the UBL amount type they create. Each
    /// copies the decimal into Value and curr_code into currencyID, with no rounding.
    /// </summary>
    private AmountType2 get_amount(decimal amount, string curr_code)
    {
        AmountType2 amount_ = new AmountType2();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }
    private TaxAmountType get_amount_tax2(decimal amount, string curr_code)
    {
        TaxAmountType amount_ = new TaxAmountType();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }
    private LineExtensionAmountType get_amount2(decimal amount, string curr_code)
    {
        LineExtensionAmountType amount_ = new LineExtensionAmountType();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }
    private TaxExclusiveAmountType get_amount3(decimal amount, string curr_code)
    {
        TaxExclusiveAmountType amount_ = new TaxExclusiveAmountType();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }    
    private TaxInclusiveAmountType get_amount4(decimal amount, string curr_code)
    {
        TaxInclusiveAmountType amount_ = new TaxInclusiveAmountType();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }
    private AllowanceTotalAmountType get_amount5(decimal amount, string curr_code)
    {
        AllowanceTotalAmountType amount_ = new AllowanceTotalAmountType();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }
    private ChargeTotalAmountType get_amount6(decimal amount, string curr_code)
    {
        ChargeTotalAmountType amount_ = new ChargeTotalAmountType();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }
    private PrepaidAmountType get_amount7(decimal amount, string curr_code)
    {
        PrepaidAmountType amount_ = new PrepaidAmountType();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }
    private PayableAmountType get_amount8(decimal amount, string curr_code)
    {
        PayableAmountType amount_ = new PayableAmountType();
        amount_.Value = amount;
        amount_.currencyID = curr_code;
        return amount_;
    }    
    /// <summary>
    /// Looks up a name=value entry: the first entry whose start matches item_name plus '=',
    /// ignoring case, wins. For "PostalZone=12345", asking for "PostalZone" returns "12345". Asking
    /// for "id" does not match "id_no=7", because the prefix searched is "id=". No match returns an
    /// empty string, and an exception such as a null list is logged and returns null.
    /// </summary>
    public string get_config(List<string> vat_conf, string item_name)
    {
        try
        {
            item_name = item_name + "=";
            string vat_tag = vat_conf.FirstOrDefault(item => item.ToLower().StartsWith(item_name.ToLower()));
            if (vat_tag == null)
            {
                return "";
            }
            else
            {
                // Replace is case-sensitive and removes every occurrence of the prefix text in the
                // entry, not only the leading one.
                return vat_tag.Replace(item_name, "");
            }
        }
        catch (Exception ex1)
        {
            ff.insert_log("get_config_err:" + item_name + ":" + ex1.InnerException);
        }
        return null;

    }
    /// <summary>
    /// Drives one invoice end to end. Row 0 of dt supplies bill_id and cus_vat_no, vat_conf
    /// supplies supplier details and the cert, pem and sdk_path entries, and items_ become the
    /// invoice lines. It writes _invoice.xml, hashes and signs it, writes _toSign.xml twice and
    /// runs the external signer into _signed.xml. Any exception is logged with its stack trace, and
    /// the method returns without rethrowing.
    /// </summary>
    public void Create_ubl_simple(DataTable dt, string prev_hash_invoice_base64, string comp_name, string comp_tax_no, string bill_date, string bill_time, string uuid, string curr_doc, string uuid2, List<string> vat_conf, string cus_id, string cus_name, decimal disc_amount, decimal tax_amount, decimal tax_per, decimal bill_amount, invoice_item[] items_, string path_folder,XmlDocument xml_ext,DB.fun f)
    {
        // This must come first, because every catch block that logs uses ff, including those in
        // the helpers called below.
        ff = f;
        try
        {           
           // ParseExact requires bill_date in yyyy-MM-dd form, and any other shape throws and ends
           // in the outer catch. bill_time is copied as text without checking.
           var inv = new InvoiceType()
           {
               ProfileID = new ProfileIDType()
               {
                   Value = "reporting:1.0"
               },
               ID = new IDType()
               {
                   Value = dt.Rows[0]["bill_id"].ToString()
               },
               IssueDate = new IssueDateType()
               {
                   Value = System.DateTime.ParseExact(bill_date, "yyyy-MM-dd", null)
               },
               DocumentCurrencyCode = new DocumentCurrencyCodeType()
               {
                   Value = curr_doc
               },
               TaxCurrencyCode = new TaxCurrencyCodeType()
               {
                   Value = curr_doc
               },
               UUID = new UUIDType()
               {
                   Value = uuid
               },
               IssueTime = new IssueTimeType()
               {
                   Value = bill_time
               }
           };
            // These prefixes make the serializer write cac, cbc, ext and the signature prefixes,
            // with the Invoice namespace as the default. The same ns is passed to every
            // serialization written to file.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2");
            ns.Add("cac", "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2");
            ns.Add("cbc", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
            ns.Add("ext", "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2");
            ns.Add("sig", "urn:oasis:names:specification:ubl:schema:xsd:CommonSignatureComponents-2");
            ns.Add("sac", "urn:oasis:names:specification:ubl:schema:xsd:SignatureAggregateComponents-2");
            ns.Add("sbc", "urn:oasis:names:specification:ubl:schema:xsd:SignatureBasicComponents-2");
            ns.Add("ds", "http://www.w3.org/2000/09/xmldsig#");
            ns.Add("xades", "http://uri.etsi.org/01903/v1.3.2#");

            // The type name starts as "0211010" and becomes "0100000" when the bill row has a
            // non-empty cus_vat_no. The same test later decides whether a customer address is
            // looked up. The code value stays 388 in both cases.
            string bill_type = "0211010";
            if (dt.Rows[0]["cus_vat_no"].ToString().Length > 0)
            {
                bill_type = "0100000";
            }
            var inv_typ = new InvoiceTypeCodeType();
            inv_typ.name = bill_type;
            inv_typ.Value = "388";
            inv.InvoiceTypeCode = inv_typ;            

            // Reference slot 0 carries uuid2 under the ID ICV.
            var ref_doc = new DocumentReferenceType()
            {
                ID = new IDType() { Value = "ICV" },
                UUID = new UUIDType() { Value = uuid2 }
            };
            // Three slots are reserved up front: ICV, PIH and an empty third entry that receives
            // the QR reference after signing. Until then the empty entry serializes as a
            // self-closing element, which is stripped before hashing.
            inv.AdditionalDocumentReference = new DocumentReferenceType[3];
            inv.AdditionalDocumentReference[0]= ref_doc;

            // The PIH attachment holds the bytes decoded from prev_hash_invoice_base64. A value
            // that is not valid Base64 throws here and aborts the whole invoice through the outer
            // catch.
            var ref_doc2 = new DocumentReferenceType()
            {
                ID = new IDType() { Value = "PIH" },
                Attachment = new AttachmentType()
                {
                    EmbeddedDocumentBinaryObject = new EmbeddedDocumentBinaryObjectType()
                    {
                        mimeCode = "text/plain",
                        Value = Convert.FromBase64String(prev_hash_invoice_base64)

                    }
                }

            };
            inv.AdditionalDocumentReference[1]= ref_doc2;            

            inv.AdditionalDocumentReference[2] = new DocumentReferenceType();
           
            // The Replace calls after the first write are aimed at removing these empty
            // placeholders, so the hashed file carries no signature or extension content.
            inv.Signature = new SignatureType[1] {
                  new SignatureType()
                   
                 };

            // ext:UBLExtensions            
            inv.UBLExtensions = new UBLExtensionType[0];
            
            // The supplier ID scheme, number and address parts are looked up in vat_conf by name.
            // A missing entry yields an empty string, which still produces an empty element.
            SupplierPartyType sup_party = new SupplierPartyType();
            PartyType supPartyT = new PartyType();
            supPartyT.PartyIdentification = new PartyIdentificationType[] {
                         new PartyIdentificationType()
                         {
                           ID = new IDType() {
                               schemeID = get_config(vat_conf, "id_type"),
                               Value = get_config(vat_conf,"id_no")
                           }
                        }
                      };
            supPartyT.PostalAddress = new AddressType()
            {
                StreetName = new StreetNameType()
                {
                    Value = get_config(vat_conf,"StreetName")
                },
                BuildingNumber = new BuildingNumberType()
                {
                    Value = get_config(vat_conf, "BuildingNumber").Trim()
                },
                PlotIdentification = new PlotIdentificationType()
                {
                    Value = get_config(vat_conf, "PlotIdentification").Trim()
                },
                CitySubdivisionName = new CitySubdivisionNameType()
                {
                    Value = get_config(vat_conf, "CitySubdivisionName")
                },
                CityName = new CityNameType()
                {
                    Value = get_config(vat_conf, "CityName")
                },
                PostalZone = new PostalZoneType()
                {
                    Value = get_config(vat_conf, "PostalZone").Trim()
                },
                CountrySubentity = new CountrySubentityType()
                {
                    Value = get_config(vat_conf, "CountrySubentity")
                },
                Country = new CountryType()
                {
                    IdentificationCode = new IdentificationCodeType() { Value = "SA" }
                }
            };
            // The supplier VAT registration comes from comp_tax_no, and its legal name from
            // comp_name.
            supPartyT.PartyTaxScheme = new PartyTaxSchemeType[] {
                        new PartyTaxSchemeType()
                        {
                          CompanyID = new CompanyIDType()
                          {
                              Value = comp_tax_no
                          },
                          TaxScheme = new TaxSchemeType() { ID = new IDType() { Value = "VAT" } }
                        }
                      };
            supPartyT.PartyLegalEntity = new PartyLegalEntityType[] {
                        new PartyLegalEntityType()
                        {
                          RegistrationName = new RegistrationNameType() { Value = comp_name }
                        }
                      };
            sup_party.Party = supPartyT;
            inv.AccountingSupplierParty = sup_party;

            CustomerPartyType cus_party2 = new CustomerPartyType();
            // supPartyT is reused for a fresh customer PartyType. The supplier party already holds
            // its own reference, so reassigning the variable leaves the supplier unchanged.
            supPartyT = new PartyType();
            supPartyT.PartyIdentification = new PartyIdentificationType[] {
                       new PartyIdentificationType()
                       {
                         // The customer ID always uses scheme NAT with cus_id as given, and the
                         // customer tax scheme has no CompanyID.
                         ID = new IDType() {
                               schemeID = "NAT",
                             Value = cus_id
                         }
                      }
                    };
            supPartyT.PartyTaxScheme = new PartyTaxSchemeType[] {
                      new PartyTaxSchemeType()
                      {
                        TaxScheme = new TaxSchemeType() { ID = new IDType() { Value = "VAT" } }
                      }
                    };
            supPartyT.PartyLegalEntity = new PartyLegalEntityType[] {
                      new PartyLegalEntityType()
                      {
                        RegistrationName = new RegistrationNameType() { Value = cus_name }
                      }
                    };
            cus_party2.Party = supPartyT;            

            // cus_party and cus_party2 are the same object, so the address set below lands on the
            // party that goes into the invoice.
            CustomerPartyType cus_party = cus_party2;
            if (dt.Rows[0]["cus_vat_no"].ToString().Length > 0)
            {
                long cus_no;
                // A cus_id that is not a number leaves cus_no at 0, and the query then asks for
                // the customer with id 0.
                long.TryParse(cus_id, out cus_no);
                var cus_data = f.Get_Data("select * from customers where id=" + cus_no);
                // If no customer row matches, the party has no PostalAddress.
                if (cus_data.Rows.Count > 0)
                {
                    // Address parts come from the customers columns address, email and gsm as
                    // mapped here. PostalZone is taken from the supplier's vat_conf entry, and the
                    // country is fixed to SA.
                    var cus_address = new AddressType()
                    {
                        StreetName = new StreetNameType()
                        {
                            Value = cus_data.Rows[0]["address"].ToString()
                        },
                        BuildingNumber = new BuildingNumberType()
                        {
                            Value = cus_data.Rows[0]["email"].ToString()
                        },
                        PlotIdentification = new PlotIdentificationType()
                        {
                            Value = cus_data.Rows[0]["address"].ToString()
                        },
                        CityName = new CityNameType()
                        {
                            Value = cus_data.Rows[0]["gsm"].ToString()
                        },
                        CitySubdivisionName = new CitySubdivisionNameType()
                        {
                            Value = cus_data.Rows[0]["gsm"].ToString()
                        },
                        PostalZone = new PostalZoneType()
                        {
                            Value = get_config(vat_conf, "PostalZone").Trim()
                        },
                        CountrySubentity = new CountrySubentityType()
                        {
                            Value = cus_data.Rows[0]["gsm"].ToString()
                        },

                        Country = new CountryType()
                        {
                            IdentificationCode = new IdentificationCodeType() { Value = "SA" }
                        }
                    };
                    cus_party.Party.PostalAddress = cus_address;                
                }   
            }
            inv.AccountingCustomerParty = cus_party;
            //delivery
            inv.Delivery = new DeliveryType[]{ new DeliveryType()
            {
                // Both the actual and the latest delivery date are the bill date.
                ActualDeliveryDate = new ActualDeliveryDateType() { Value = System.DateTime.ParseExact(bill_date, "yyyy-MM-dd",null) },
                LatestDeliveryDate = new LatestDeliveryDateType(){Value = System.DateTime.ParseExact(bill_date, "yyyy-MM-dd",null) }
            }};

            //payment_means
            inv.PaymentMeans = new PaymentMeansType[]{ new PaymentMeansType()
            {
                // The payment means code is fixed at 10.
                PaymentMeansCode = new PaymentMeansCodeType()
                {
                    Value = "10"//cash
                }
            }};           
            // One tax category (code S at tax_per percent) is shared by the document allowance,
            // the tax subtotal and every line's ClassifiedTaxCategory, so a change to it shows in
            // all of them.
            TaxCategoryType[] taxType = new TaxCategoryType[]
            {
                new TaxCategoryType()
                {
                    ID = new IDType()
                    {
                        schemeAgencyID = "6",
                        schemeID = "UN/ECE 5305",
                        Value = "S"
                    },
                    Percent = new PercentType1()
                    {
                        Value = tax_per
                    },
                    TaxScheme = new TaxSchemeType()
                    {
                        ID = new IDType()
                        {
                            Value = "VAT",
                            schemeAgencyID = "6",
                            schemeID = "UN/ECE 5153"
                        }
                    }
                }
            };
            // A single document-level allowance, with ChargeIndicator false, carries the whole
            // disc_amount.
            inv.AllowanceCharge = new AllowanceChargeType[]{new AllowanceChargeType()
                {
                    ID = new IDType()
                    {
                        Value = "1"
                    },
                    ChargeIndicator = new ChargeIndicatorType()
                    {
                        Value = false
                    },
                    AllowanceChargeReason = new AllowanceChargeReasonType[]
                    {
                        new AllowanceChargeReasonType()
                        {
                            Value = "discount"
                        }
                    },
                    Amount = get_amount(disc_amount,curr_doc),
                    TaxCategory = taxType
                }
            };
            // There are two TaxTotal entries with the same tax_amount. The first has one subtotal
            // whose taxable amount is bill_amount; the second carries only the total.
            inv.TaxTotal = new TaxTotalType[] { new TaxTotalType()
                {
                    TaxAmount = get_amount_tax2(tax_amount, curr_doc),
                    TaxSubtotal = new TaxSubtotalType[] {new TaxSubtotalType(){
                     TaxAmount = get_amount_tax2(tax_amount, curr_doc),
                    TaxableAmount = new TaxableAmountType(){ Value = bill_amount , currencyID = curr_doc},
                    TaxCategory = taxType[0]}
                    }
                },
                new TaxTotalType()
                {
                    TaxAmount = get_amount_tax2(tax_amount, curr_doc)
                }};

            // Example: with bill_amount 100, disc_amount 10 and tax_amount 13.505, LineExtension
            // is 100, TaxExclusive 90 and AllowanceTotal 10. Only TaxInclusive is rounded, and
            // Math.Round on a decimal rounds halves to even, so 103.505 becomes 103.50 while
            // PayableAmount stays 103.505.
            inv.LegalMonetaryTotal = new MonetaryTotalType()
            {
                LineExtensionAmount = get_amount2(bill_amount, curr_doc),
                TaxExclusiveAmount = get_amount3(bill_amount - disc_amount, curr_doc),
                TaxInclusiveAmount = get_amount4(Math.Round(bill_amount + tax_amount - disc_amount,2), curr_doc),
                AllowanceTotalAmount = get_amount5(disc_amount, curr_doc),
                PrepaidAmount = get_amount7(0, curr_doc),
                PayableAmount = get_amount8(bill_amount + tax_amount - disc_amount, curr_doc)
            };

            // One line is built per item, in array order, and an empty items_ gives an invoice
            // with no lines. Each line's RoundingAmount is its total plus its tax, for example 50
            // + 7.5 = 57.5. Its price allowance carries the item's disc.
            inv.InvoiceLine = new InvoiceLineType[items_.Length];
            for (int a = 0; a < items_.Length; a++)
            {
                inv.InvoiceLine[a] = new InvoiceLineType()
                {
                    ID = new IDType()
                    {
                        Value = items_[a].id
                    },
                    InvoicedQuantity = new InvoicedQuantityType()
                    {
                        Value = items_[a].qty,
                        unitCode = items_[a].unit_code
                    },
                    LineExtensionAmount =
                        get_amount2(items_[a].total, curr_doc),
                    TaxTotal = new TaxTotalType[] { new TaxTotalType()
                        {
                            TaxAmount = get_amount_tax2( items_[a].tax, curr_doc),
                            RoundingAmount = new RoundingAmountType(){Value = items_[a].total  + items_[a].tax ,currencyID = curr_doc}
                         }
                      },
                    Item = new ItemType
                    {
                        Name = new NameType1()
                        {
                            Value = items_[a].name
                        },
                        ClassifiedTaxCategory = taxType
                    },
                    Price = new PriceType()
                    {
                        PriceAmount = new PriceAmountType()
                        {
                            Value = items_[a].unit_price,
                            currencyID = curr_doc
                        },
                        AllowanceCharge = new AllowanceChargeType[]{new AllowanceChargeType()
                        {
                            ChargeIndicator = new ChargeIndicatorType()
                            {
                                Value = false
                            },
                            AllowanceChargeReason = new AllowanceChargeReasonType[]
                            {
                                new AllowanceChargeReasonType()
                                {
                                    Value = "discount"
                                }
                            },
                            Amount = get_amount(items_[a].disc,curr_doc)
                        }
                         }
                    }
                };
            }
            // One random number keeps file names for the same bill and date apart across runs, and
            // all files of this run share it. For example, bill_id 15 and Next() 12345 give
            // path_folder + "15_" + bill_date + "_12345_invoice.xml". path_folder is joined by
            // plain concatenation, so it needs its trailing separator.
            var ran = new Random();            
            string r_file = "_" + ran.Next().ToString();
            string file_out = path_folder + dt.Rows[0]["bill_id"] + "_" + bill_date + r_file + "_invoice.xml";
            XmlWriterSettings settings = get_xml_write_setting();
            // The writer is disposed before the stream is closed, so all serialized output reaches
            // the file.
            StreamWriter sw = new StreamWriter(file_out);
            XmlWriter    write_ = XmlWriter.Create(sw, settings);
            var xsr = new XmlSerializer(typeof(InvoiceType));
            xsr.Serialize(write_ ,inv, ns);
            write_.Dispose();
            sw.Close();

            // The placeholder elements are stripped and the file is rewritten. This stripped
            // _invoice.xml is the file later handed to fatoora_sign.
            var my_xml = File.ReadAllText(file_out);
            my_xml = my_xml.Replace("<cac:AdditionalDocumentReference />", "");
            my_xml = my_xml.Replace("<cac:Signature />", "");
            my_xml = my_xml.Replace("<ext:UBLExtensions />", "");
            File.WriteAllText(file_out, my_xml);
                        
            // invoice_hash is the hex-text form, later stored in sys_conf. invoice_hash2 is the
            // raw 32-byte digest, which is signed, placed into the signature and handed to
            // f.generate_qr2.
            my_xml = my_xml.Replace("\r\n", "\n");
            var invoice_hash = C14N_256Hash( my_xml,0);
            var invoice_hash2 = C14N_256Hash(my_xml, 1);

            // The certificate file path comes from the vat_conf entry cert.
            X509Certificate2 cert2 = new X509Certificate2(X509Certificate.CreateFromCertFile(get_config(vat_conf, "cert")));            
            byte[] blob = Convert.FromBase64String(System.IO.File.ReadAllText(get_config(vat_conf, "pem")));
            // The Signature now gets its ID and method, so every later serialization includes
            // them.
            inv.Signature = new SignatureType[] {
                  new SignatureType()
                   {
                        ID = new IDType(){Value = "urn:oasis:names:specification:ubl:signature:Invoice"},
                        SignatureMethod = new SignatureMethodType() { Value = "urn:oasis:names:specification:ubl:dsig:enveloped:xades" }
                   }
                 };

            XmlSerializerNamespaces ns2 = new XmlSerializerNamespaces();
            ns2.Add("sig", "urn:oasis:names:specification:ubl:schema:xsd:CommonSignatureComponents-2");
            ns2.Add("sac", "urn:oasis:names:specification:ubl:schema:xsd:SignatureAggregateComponents-2");
            ns2.Add("sbc", "urn:oasis:names:specification:ubl:schema:xsd:SignatureBasicComponents-2");
            // xm is loaded so it can create the sig, sac, cbc and sbc elements below with their
            // namespaces. The elements built here are not appended to xm's tree.
            XmlDocument xm = new XmlDocument();
            xm.PreserveWhitespace = true;
            xm.LoadXml(SerializeToXml(inv));

            // Builds sig:UBLDocumentSignatures > sac:SignatureInformation holding cbc:ID and
            // sbc:ReferencedSignatureID. The latter repeats the Signature ID set above.
            XmlElement xmlU = xm.CreateElement("sig", "UBLDocumentSignatures", "urn:oasis:names:specification:ubl:schema:xsd:CommonSignatureComponents-2");            
            XmlElement xmlH = xm.CreateElement("sac", "SignatureInformation", "urn:oasis:names:specification:ubl:schema:xsd:SignatureAggregateComponents-2");            
            XmlElement xmlS = xm.CreateElement("cbc", "ID", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
            xmlS.InnerText = "urn:oasis:names:specification:ubl:signature:1";
            xmlH.AppendChild(xmlS);
            XmlElement xmlS2 = xm.CreateElement("sbc", "ReferencedSignatureID", "urn:oasis:names:specification:ubl:schema:xsd:SignatureBasicComponents-2");
            xmlS2.InnerText = "urn:oasis:names:specification:ubl:signature:Invoice";
            xmlH.AppendChild(xmlS2);
            xmlU.AppendChild(xmlH);
            UBLExtensionType[] extxt = new UBLExtensionType[]{
                      new UBLExtensionType()
                      {
                     ExtensionURI = new ExtensionURIType() {
                         Value = "urn:oasis:names:specification:ubl:dsig:enveloped:xades"
                     },
                     ExtensionContent = xmlU
                    }
                 };
            UBLExtensionType extxt2 = new UBLExtensionType()
            {
                ExtensionURI = new ExtensionURIType()
                {
                    Value = "urn:oasis:names:specification:ubl:dsig:enveloped:xades"
                },
                ExtensionContent = xmlU
                 
            };
            inv.UBLExtensions = new UBLExtensionType[1];
            inv.UBLExtensions[0] = extxt2;
            
            inv.UBLExtensions = extxt;
            // _toSign.xml is written with the signature and extension present. It is rewritten
            // once the QR reference exists.
            string file_out2 = path_folder + dt.Rows[0]["bill_id"] + "_" + bill_date + r_file + "_toSign.xml";
            sw = new StreamWriter(file_out2);
            var settings2 = get_xml_write_setting();
            write_ = XmlWriter.Create(sw, settings);
            xsr.Serialize(write_, inv, ns);
            write_.Dispose();
            sw.Close();

            var invoice_xml = System.IO.File.ReadAllText(file_out2);
            // The raw 32-byte digest is signed with the key from the vat_conf pem entry.
            // ECDSA_Sign2 hashes it again with SHA-256 inside the signer.
            byte[] sign_hash = ECDSA_Sign2(invoice_hash2, get_config(vat_conf,"pem")); 
            // If SignDocument2 returns null, the later use of value.Signature throws and the outer
            // catch ends the run.
            var value = SignDocument2(invoice_xml, cert2, sign_hash, invoice_hash2);
            invoice_xml = invoice_xml.Replace("\r\n", "\n");
            KeyInfoX509Data kinf = new KeyInfoX509Data((X509Certificate)cert2);
            string m_data = kinf.GetXml().InnerText;
            // BouncyCastle parses the certificate DER so that GetSignature returns the
            // certificate's own signature bytes, which are passed to f.generate_qr2.
            X509CertificateParser x509CertificateParser = new X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate x509Certificate = x509CertificateParser.ReadCertificate(cert2.GetRawCertData());
            byte[] ecdsa_sign = x509Certificate.GetSignature();            
            // A fixed byte prefix is joined to the certificate's public key bytes in dashed-hex
            // form. to_bytes turns the text back into bytes, and the Base64 round trip through b
            // hands those same bytes on.
            string pub = "30-56-30-10-06-07-2A-86-48-CE-3D-02-01-06-05-2B-81-04-00-0A-03-42-00-" + BitConverter.ToString(cert2.GetPublicKey());
            string b = Convert.ToBase64String(to_bytes(pub));
            // f.generate_qr2 receives the bill rows, the Base64 digest, the Base64 signature
            // value, the key bytes and the certificate signature. Its result becomes the
            // attachment of the third document reference, under ID QR.
            byte[] qr_arr = f.generate_qr2(dt, Convert.ToBase64String(invoice_hash2), Convert.ToBase64String(value.Signature.SignatureValue), Convert.FromBase64String(b), ecdsa_sign);
            ref_doc = new DocumentReferenceType()
            {
                ID = new IDType() { Value = "QR" },
                Attachment = new AttachmentType()
                {
                    EmbeddedDocumentBinaryObject = new EmbeddedDocumentBinaryObjectType()
                    {
                        mimeCode = "text/plain",
                        Value = qr_arr
                    }
                }
            };
            // The reserved third slot is filled only now, so the QR reference is absent from
            // _invoice.xml and from both hashes.
            inv.AdditionalDocumentReference[2] = ref_doc;            
            // _toSign.xml is overwritten with the QR reference included.
            sw = new StreamWriter(file_out2);
            settings2 = get_xml_write_setting();
            write_ = XmlWriter.Create(sw, settings);
            xsr.Serialize(write_, inv, ns);
            write_.Dispose();
            sw.Close();
            // The external steps run only when the signature has both references and its XAdES
            // object. Otherwise no signed file is made and no table is updated.
            if (value.Signature.SignedInfo.References.Count > 1 && value.Signature.ObjectList.Count > 0)
            {                
                var inv_hash = Convert.ToBase64String(invoice_hash2);
                var in_def = (value.Signature.SignedInfo.References[1] as Reference).GetXml().GetElementsByTagName("DigestValue");
                var in_hash2 = in_def[0].InnerText;
                var inSign = Convert.ToBase64String(sign_hash);
                var x509_data = value.Signature.KeyInfo.GetXml().GetElementsByTagName("X509Data");
                var x509_cert = x509_data[0].InnerText;
                string ss = "";
                if (value.Signature.ObjectList.Count > 0)
                {
                    XmlDocument signatureXmlDoc = new XmlDocument();
                    signatureXmlDoc.PreserveWhitespace = true;
                    signatureXmlDoc.LoadXml(value.GetXml().OuterXml);
                    XmlNamespaceManager nsManager = new XmlNamespaceManager(signatureXmlDoc.NameTable);
                    nsManager.AddNamespace("ext", "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2");
                    nsManager.AddNamespace("sac", "urn:oasis:names:specification:ubl:schema:xsd:SignatureAggregateComponents-2");
                    nsManager.AddNamespace("sig", "urn:oasis:names:specification:ubl:schema:xsd:CommonSignatureComponents-2");
                    nsManager.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
                    if (signatureXmlDoc.DocumentElement.ChildNodes.Count > 3)
                    {
                        ss = signatureXmlDoc.DocumentElement.ChildNodes[3].InnerXml;
                    }
                }

                string text_xml = File.ReadAllText(get_config(vat_conf, "ext"));
                text_xml = text_xml.Replace("<ds:DigestValue>yyyyyy</ds:DigestValue>", "<ds:DigestValue>" + inv_hash + "</ds:DigestValue>");
                text_xml = text_xml.Replace("<ds:DigestValue>xxxxxx</ds:DigestValue>", "<ds:DigestValue>" + in_hash2 + "</ds:DigestValue>");
                text_xml = text_xml.Replace("<ds:SignatureValue>xxxxxx</ds:SignatureValue>", "<ds:SignatureValue>" + inSign + "</ds:SignatureValue>");
                text_xml = text_xml.Replace("<ds:X509Certificate>xxxxxx</ds:X509Certificate>", "<ds:X509Certificate>" + x509_cert + "</ds:X509Certificate>");
                text_xml = text_xml.Replace("<ds:Object>XXXXX</ds:Object>", "<ds:Object>" + ss + "</ds:Object>");
                // _signed.xml is the external signer's output name, placed beside the other files
                // of this run.
                string file_out3 =  path_folder + dt.Rows[0]["bill_id"] + "_" + bill_date +  r_file + "_signed.xml";
                string app_path = get_config(vat_conf, "sdk_path");
                // The external tool signs the stripped _invoice.xml. fatoora_sign waits for it to
                // exit, so the File.Exists check below sees its result.
                fatoora_sign(file_out, file_out3, app_path);
                // The request JSON is named after the signed file, with ".xml" replaced by
                // ".json". This call starts the tool and returns without waiting.
                fatoora_request_json(file_out3, file_out3.Replace(".xml",".json"), app_path);
                // _toSign.xml is removed once the external steps have run, whether or not a signed
                // file appeared.
                if (File.Exists(file_out2))
                {
                    File.Delete(file_out2);
                }
                // Tables change only when the signed file exists. sys_conf id 20 gets the Base64
                // of invoice_hash, which is 88 characters from 64 hex-text bytes. The bill's
                // xml_file gets the signed file name with path_folder removed.
                if (File.Exists(file_out3))
                {
                    f.excute_query_update_del("update sys_conf set value_='" + Convert.ToBase64String(invoice_hash) + "' where id=20");
                    f.excute_query_update_del("update bills set xml_file='" + file_out3.Replace(path_folder, "") + "' where id="+ dt.Rows[0]["bill_id"].ToString());

                }

            }

        }

        catch (Exception ex)
        {
            // Failures anywhere above are logged with message, stack trace, inner exception and
            // type. The method then returns normally, and files already written stay in place.
            ff.insert_log("create_ubl_err=" + ex.Message + "\n" + ex.StackTrace+ "\n" + ex.InnerException + "\n" + ex.GetType());
        }
    }
    /// <summary>
    /// Prepends c4 groups of four spaces, so c4 = 9 adds 36 spaces. Zero or a negative c4 returns
    /// str unchanged.
    /// </summary>
    public String append_spaces(string str, int c4)
    {
        string ret_str = str;
        for (int a = 1; a <= c4; a++)
        {
            ret_str = "    " + ret_str;
        }
        return ret_str;
    }
    /// <summary>
    /// Rewrites SignedProperties XML into a fixed layout. The namespaced empty DigestMethod becomes
    /// self-closing without its xmlns, every four-space run is removed, and each known tag is then
    /// indented by 4 × (8 + depth) spaces. For example, SignedProperties gets 36 spaces,
    /// SigningTime 40 and DigestValue 52. Only spaces are inserted; line breaks already present
    /// stay where they were.
    /// </summary>
    public string reformat_signed_props(string str_xa)
    {
        int c4 = 8;
        str_xa = str_xa.Replace("<ds:DigestMethod xmlns:ds=\"http://www.w3.org/2000/09/xmldsig#\" Algorithm=\"http://www.w3.org/2001/04/xmlenc#sha256\"></ds:DigestMethod>", "<ds:DigestMethod Algorithm=\"http://www.w3.org/2001/04/xmlenc#sha256\"/>");
        // This also removes four-space runs inside text content, so a value containing four
        // consecutive spaces loses them.
        str_xa = str_xa.Replace("    ", "");
        str_xa = str_xa.TrimStart();
        str_xa = str_xa.Replace("<xades:SignedProperties", append_spaces("<xades:SignedProperties", c4 + 1));
        str_xa = str_xa.Replace("</xades:SignedProperties", append_spaces("</xades:SignedProperties", c4));
        str_xa = str_xa.Replace("<xades:SignedSignatureProperties", append_spaces("<xades:SignedSignatureProperties", c4 + 1));
        str_xa = str_xa.Replace("</xades:SignedSignatureProperties", append_spaces("</xades:SignedSignatureProperties", c4 + 1));
        str_xa = str_xa.Replace("<xades:SigningTime>", append_spaces("<xades:SigningTime>", c4 + 2));
        str_xa = str_xa.Replace("<xades:SigningCertificate", append_spaces("<xades:SigningCertificate", c4 + 2));
        str_xa = str_xa.Replace("</xades:SigningCertificate", append_spaces("</xades:SigningCertificate", c4 + 2));
        str_xa = str_xa.Replace("<xades:Cert>", append_spaces("<xades:Cert>", c4 + 3));
        str_xa = str_xa.Replace("</xades:Cert>", append_spaces("</xades:Cert>", c4 + 3));
        str_xa = str_xa.Replace("<xades:CertDigest>", append_spaces("<xades:CertDigest>", c4 + 4));
        str_xa = str_xa.Replace("</xades:CertDigest>", append_spaces("</xades:CertDigest>", c4 + 4));
        str_xa = str_xa.Replace("<ds:DigestMethod", append_spaces("<ds:DigestMethod", c4 + 5));
        str_xa = str_xa.Replace("<ds:DigestValue", append_spaces("<ds:DigestValue", c4 + 5));
        str_xa = str_xa.Replace("<xades:IssuerSerial", append_spaces("<xades:IssuerSerial", c4 + 4));
        str_xa = str_xa.Replace("</xades:IssuerSerial", append_spaces("</xades:IssuerSerial", c4 + 4));
        str_xa = str_xa.Replace("<ds:X509IssuerName", append_spaces("<ds:X509IssuerName", c4 + 5));
        str_xa = str_xa.Replace("<ds:X509SerialNumber", append_spaces("<ds:X509SerialNumber", c4 + 5));
        str_xa = str_xa.TrimEnd();
        return str_xa;
    }
    /// <summary>
    /// Parses dashed hex in the form BitConverter.ToString writes: "30-56-0A" gives {0x30, 0x56,
    /// 0x0A}. Each piece must be hex that fits in one byte. An empty string throws, because its
    /// single empty piece cannot be parsed.
    /// </summary>
    public byte[] to_bytes(string s)
    {
        var bytes = s
                    .Split('-')                     // split the string at the dash chars
                    .Select(b => Convert.ToByte(b, 16))  // convert the substring to byte
                    .ToArray();       // materialize the projection as array
        return bytes;
    }
    /// <summary>
    /// Runs the fatoora executable under app_path with -sign, reading file_path and writing
    /// out_path, and blocks until it exits. Its output is not read, and a failure to start is
    /// logged.
    /// </summary>
    public void fatoora_sign(string file_path, string out_path,string app_path)
    {
        try
        {
            // These variables are set on the whole web process and stay set after the call; the
            // child inherits them. For example, app_path "C:\sdk\Apps\" gives SDK_CONFIG
            // "C:\sdk\Configuration/config.json". If app_path has no "\Apps\", SDK_CONFIG equals
            // app_path.
            Environment.SetEnvironmentVariable("FATOORA_HOME", app_path);
            Environment.SetEnvironmentVariable("SDK_CONFIG", app_path.Replace("\\Apps\\", "\\Configuration/config.json"));
            using (Process cmd = new Process())
            {
                var sdk_path = "fatoora";
                cmd.StartInfo.FileName = Path.Combine(app_path, sdk_path);
                cmd.StartInfo.UseShellExecute = false;
                cmd.StartInfo.WorkingDirectory = app_path;
                // Both paths are quoted so names containing spaces stay single arguments.
                cmd.StartInfo.Arguments = string.Format("-sign -invoice \"{0}\" -signedinvoice \"{1}\"", file_path, out_path);
                cmd.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;                
                cmd.Start();
                cmd.WaitForExit();
                
            }
        }
        catch (Exception ex)
        {
            ff.insert_log("fatoora_sign_err="+ex.Message + ":" + ex.GetType() + ":" + ex.InnerException + ":" + app_path);
        }
    }
    /// <summary>
    /// Has the DataReceivedEventHandler shape. It returns at once when e is null and swallows any
    /// exception raised inside.
    /// </summary>
    void ProcessEXE_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
        try
        {
            StringBuilder output = new StringBuilder(string.Empty);
            if (e == null)
            {
                return;
            }
            if (output.ToString().ToUpper().IndexOf("ERROR") > 0)
            {
                ff.insert_log("fatoora_error=" + output.ToString());
            }
        }
        catch (Exception ex)
        {           
        }
    }
    /// <summary>
    /// Same environment and executable setup as fatoora_sign, but with -invoiceRequest, writing an
    /// API request file to out_path. It starts the process and returns without waiting, so out_path
    /// may not exist yet when the caller continues.
    /// </summary>
    public void fatoora_request_json(string file_path, string out_path, string app_path)
    {
        try
        {
            Environment.SetEnvironmentVariable("FATOORA_HOME", app_path);
            Environment.SetEnvironmentVariable("SDK_CONFIG", app_path.Replace("\\Apps\\", "\\Configuration/config.json"));
            using (Process cmd = new Process())
            {
                   var sdk_path = "fatoora";
                   cmd.StartInfo.FileName = Path.Combine(app_path, sdk_path);
                   cmd.StartInfo.UseShellExecute = false;
                   cmd.StartInfo.Arguments = string.Format("-invoiceRequest -invoice \"{0}\" -apiRequest \"{1}\"", file_path, out_path);
                   cmd.StartInfo.WorkingDirectory = app_path;
                   cmd.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                   cmd.Start();

            }
        }
        catch (Exception ex)
        {
            ff.insert_log("fatoora_request_json_err=" + ex.Message + ":" + ex.GetType() + ":" + ex.InnerException + ":" + app_path);
        }
    }

    /// <summary>
    /// Serializes any object with XmlSerializer's default namespace handling into a string,
    /// rewinding the memory stream before reading it. Create_ubl_simple uses it only to load xm.
    /// </summary>
    public string SerializeToXml(object input)
    {
        XmlSerializer ser = new XmlSerializer(input.GetType());
        string strResult = string.Empty;
        using (MemoryStream memStm = new MemoryStream())
        { 
            ser.Serialize(memStm, input);
            memStm.Position = 0;
            strResult = new StreamReader(memStm).ReadToEnd();
        }

        return strResult;
    }
    /// <summary>
    /// Sets node's prefix to ds and walks its unprefixed children. Each such child is first given
    /// ns, and the recursive call then sets it to ds, so it ends as ds. Children that already have
    /// a prefix are neither changed nor descended into. A null node returns at once.
    /// </summary>
    private void SetPrefix(XmlNode node)
    {
        if (node == null) return;

        // set the prefix of the root node.
        node.Prefix = "ds";
 
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.Prefix.Length == 0)
            {
                child.Prefix = "ns";
                SetPrefix(child);
            }
        }
    }
    /// <summary>
    /// Reformats an XML string with LF line breaks and four-space indentation and returns the
    /// result. Text that fails to parse gives an empty string instead of throwing.
    /// </summary>
    public string PrintXML(String xml)
    {
       
        String result = "";

        MemoryStream mStream = new MemoryStream();
        XmlWriterSettings settings2 = get_xml_write_setting();
        XmlWriter writer = XmlWriter.Create(mStream, settings2);
        XmlDocument document = new XmlDocument();

        try
        {
            // Load the XmlDocument with the XML.
            document.LoadXml(xml);
            document.WriteContentTo(writer);
            writer.Flush();
            mStream.Flush();

            // Have to rewind the MemoryStream in order to read
            // its contents.
            mStream.Position = 0;

            // Read MemoryStream contents into a StreamReader.
            StreamReader sReader = new StreamReader(mStream);

            // Extract the text from the StreamReader.
            String formattedXml = sReader.ReadToEnd();

            result = formattedXml;
        }
        catch (XmlException)
        {

        }


        mStream.Close();
        
        return result;
    }

    /// <summary>
    /// Shared writer settings: LF line breaks and four-space indentation. Each call returns a new
    /// instance, so changing one leaves other writers unaffected.
    /// </summary>
    public XmlWriterSettings get_xml_write_setting()
    {
        XmlWriterSettings settings2 = new XmlWriterSettings();
        settings2.NewLineChars = "\n";
        settings2.Indent = true;
        settings2.IndentChars = "    ";
        return settings2;
    }
    /// <summary>
    /// Tries to open the file for read/write with no sharing. Any IOException, including a missing
    /// file, counts as locked. A successful open is closed in finally before returning false. Other
    /// exception types, such as access denied, are not caught.
    /// </summary>
    public bool IsFileLocked(FileInfo file)
    {
        FileStream stream = null;
 
        try
        {
            stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
        }
        catch (IOException)
        {
            //the file is unavailable because it is:
            //still being written to
            //or being processed by another thread
            //or does not exist (has already been processed)
            return true;
        }
        finally
        {
            if (stream != null)
                stream.Close();
        }
 
        //file is not locked
        return false;
    }
    /// <summary>
    /// Builds the hex text of the bytes, then Base64 of that text, returned as UTF-8 bytes. A
    /// 32-byte digest becomes 64 hex characters and then 88 Base64 bytes.
    /// </summary>
    public byte[] base64_bytes(byte[] crypto)
    {
        string value = string.Empty;
        foreach (byte b in crypto)
        {
            value += b.ToString("x2");
        }
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        return Encoding.UTF8.GetBytes( Convert.ToBase64String(bytes));
    }
    /// <summary>
    /// Signs with SHA-256 using a key pair created for this call, which is discarded with the
    /// ECDsaCng instance, so the matching public key is not kept.
    /// </summary>
    public byte[] sign_ECDsa( byte[] data)
    {
        using (ECDsaCng ecdsa = new ECDsaCng())
        {            
            ecdsa.HashAlgorithm = CngAlgorithm.Sha256;
            byte[] signature = ecdsa.SignData(data);
            return signature;
        }
    }
    /// <summary>
    /// Reads Base64 text from pem_path and passes the decoded bytes to
    /// EllipticCurve.PrivateKey.fromString on secp256k1. It signs data after decoding it as UTF-8
    /// text and returns the DER encoding of the signature.
    /// </summary>
    public byte[] sign_ECDsa(byte[] data, string pem_path)
    {
        var data_pk = Convert.FromBase64String(File.ReadAllText(pem_path)); 
        var privateKey = EllipticCurve.PrivateKey.fromString(data_pk, "secp256k1");
        var signature = EllipticCurve.Ecdsa.sign(Encoding.UTF8.GetString(data), privateKey);
        return signature.toDer();
    }
    /// <summary>
    /// Treats privateKey as a base-ten integer d, computes Q = d·G on secp256k1 and returns the
    /// encoded point in Base58. A value BigInteger cannot parse is logged and gives null.
    /// </summary>
    public string GetPublicKeyFromPrivateKeyEx(string privateKey)
    {
        try
        {
            var ecParams = Org.BouncyCastle.Asn1.Sec.SecNamedCurves.GetByName("secp256k1");
            var domainParams = new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(ecParams.Curve, ecParams.G, ecParams.N, ecParams.H);
            var privateKeyInt = new BigInteger(privateKey);
            var q = domainParams.G.Multiply(privateKeyInt);

            var publicKeyParams = new Org.BouncyCastle.Crypto.Parameters.ECPublicKeyParameters(q, domainParams);

            return WorkingWithSignatures.Base58Encoding.Encode(publicKeyParams.Q.GetEncoded());
        }
        catch (Exception ex)
        {
            ff.insert_log("pk_error:" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Signs the ASCII bytes of message with SHA-256withECDSA under the base-ten private scalar on
    /// secp256k1 and returns the signature in Base58. The byte count passed equals message.Length
    /// because ASCII gives one byte per character. Errors are not caught here.
    /// </summary>
    public string GetSignature(string privateKey, string message)
    {
        var ecParams = Org.BouncyCastle.Asn1.Sec.SecNamedCurves.GetByName("secp256k1");
        var domainParams = new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(ecParams.Curve, ecParams.G, ecParams.N, ecParams.H);

        var privParams = new Org.BouncyCastle.Crypto.Parameters.ECPrivateKeyParameters(new BigInteger(privateKey), domainParams);
        var signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner("SHA-256withECDSA");

        signer.Init(true, privParams);
        signer.BlockUpdate(System.Text.Encoding.ASCII.GetBytes(message), 0, message.Length);

        byte[] signature = signer.GenerateSignature();
        return WorkingWithSignatures.Base58Encoding.Encode(signature);
    }
    /// <summary>
    /// Signs message with SHA-256 under the given CNG key. Before signing, it stores that key's
    /// public blob in key_. Errors are logged and give null.
    /// </summary>
    public byte[] ECDSA_Sign(CngKey privateKey, byte[] message)
    {
        try
        {
            ECDsaCng ecdsaCng = new ECDsaCng(privateKey);
            ecdsaCng.HashAlgorithm = CngAlgorithm.Sha256; // Specify the hash algorithm if needed
            ecdsaCng.KeySize = 256;
            key_ = ecdsaCng.Key.Export(CngKeyBlobFormat.EccPublicBlob);
            byte[] data_to_sign = message;
            byte[] signature = ecdsaCng.SignData(data_to_sign);
            return signature;
        }
        catch (Exception ex)
        {
            ff.insert_log("ECDSA_Sign_error:" + ex.Message);
        }
        return null;
    }
    /// <summary>
    /// Signs message with BouncyCastle's SHA-256withECDSA, which hashes message first and returns a
    /// DER signature. Create_ubl_simple passes the raw invoice digest, so that digest is hashed
    /// once more before signing. Errors are logged and give null.
    /// </summary>
    public byte[] ECDSA_Sign2(byte[] message , string pem_path)
    {
        try
        {
            // The file text must be Base64 of a DER-encoded private key. Create_ubl_simple passes
            // the pem entry from vat_conf as the path.
            var privateKey = Convert.FromBase64String(EllipticCurve.Utils.File.read(pem_path));
            var privateKey2 = EllipticCurve.PrivateKey.fromDer(privateKey);

            var newEcParams = Org.BouncyCastle.Asn1.Sec.SecNamedCurves.GetByName("secp256k1");
            var newDomainParams = new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(newEcParams.Curve, newEcParams.G, newEcParams.N, newEcParams.H);

            // With sign 1, the value from privateKey2.toString is read as a positive number and
            // becomes the secp256k1 private scalar.
            var newPrivParams = new Org.BouncyCastle.Crypto.Parameters.ECPrivateKeyParameters(new BigInteger(1, privateKey2.toString()), newDomainParams);
            var signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner("SHA-256withECDSA");

            signer.Init(true, newPrivParams);
            signer.BlockUpdate(message, 0, message.Length);

            byte[] signature = signer.GenerateSignature();
            return signature;
        }
        catch (Exception ex)
        {
            ff.insert_log("ECDSA_Sign_error:" + ex.Message);
        }
        return null;
    }
}
