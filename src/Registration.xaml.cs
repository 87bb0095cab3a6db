using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace YoutubeProject
{
    /// <summary>
    /// The licence check, and the dialog that takes a registration key.
    /// </summary>
    public partial class Registration : Window
    {
        /// <summary>
        /// The vendor's public key. Only the vendor, who holds the private key, can issue a key.
        /// </summary>
        private const string publicKey = "<RSAKeyValue><Modulus>pVGF9084oVnG8F76UDd1NcxXs2JeUz+GVRGNaO9gyu8mgPsIZTKZImsYBlpYfFRPugyzNYrXhIv7K9G11oSvnB18gsYVt5KY6DNjbeuBaeOw3GDYMas5ZY4qlOXz93xvTEoXbIBKLTWpqXIFKTD2Yjh7RFPFT8N1PDl5MphUajUfsIsZNMs14t5h5liPwNGdwjENh0WrximuzjD+1dst1TP2rlybmubQ3FbPpOvy29IvxFJXvQw14FZOfSfc8tvRFyWVooko94uXb0mBemYH+ESUDQmRNh+nTtRiPx3rFBGyxPnvpubU8mE1PGxC/208qVzAAlgWwcLcHHIkWKCmgw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        private RegistryTools regTools = new RegistryTools();

        public Registration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A key is "SERIAL-SIGNATURE": SIGNATURE is the Base64 RSA signature (PKCS#1 v1.5,
        /// SHA-256) of SERIAL's ASCII bytes. Any key that doesn't split, decode or verify is false.
        /// </summary>
        public bool IsValid(string key)
        {
            try
            {
                int dash = key.IndexOf('-');
                if (dash < 0)
                    return false;

                byte[] serial = Encoding.ASCII.GetBytes(key.Substring(0, dash));
                byte[] signature = Convert.FromBase64String(key.Substring(dash + 1));

                using (RSA rsa = RSA.Create())
                {
                    rsa.FromXmlString(publicKey);
                    return rsa.VerifyData(serial, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
            }
            catch
            {
                return false;
            }
        }

        private void buttonRegister_Click(object sender, RoutedEventArgs e)
        {
            if (IsValid(textBoxKey.Text))
            {
                regTools.Write("key", textBoxKey.Text);
                GlobalClass.isTrial = false;
                MessageBox.Show("Thank you for registering!", "Registration", MessageBoxButton.OK, MessageBoxImage.Information);
                Close();
            }
            else
            {
                MessageBox.Show("The key is not valid.", "Registration", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void buttonBuy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://vendor.example");
            }
            catch (Exception)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "http://vendor.example"));
            }
        }
    }
}
