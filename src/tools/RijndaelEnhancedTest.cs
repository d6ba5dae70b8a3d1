/*
 * Console entry point that exercises RijndaelEnhanced: it builds one instance from a password and
 * an IV string, then ten times encrypts the current text and decrypts it back, printing every
 * ciphertext and result.
 */
using System;

namespace melremex.navrepo.tools
{
  class RijndaelEnhancedTest
  {
    [STAThread]
    static void Main( string[] args )
    {
      string 
      ctext, 
      ptext = "Hello, World!", 
      password = @"Pas5pr@se",         // <-- Change This
      iv = "@1B2c3D4e5F6g7H8";        // <-- Change This

      RijndaelEnhanced rijndael = new RijndaelEnhanced( password, iv );

      Console.WriteLine( string.Format( "Plaintext   : {0}\n", ptext ) );
      
      for ( int x = 0; x < 10; x++ )
      {
        ctext = rijndael.Encrypt( ptext );
        Console.WriteLine( string.Format( "Encrypted #{0}: {1}", x, ctext ) );
        
        // ptext is overwritten with the decrypted text, so each pass encrypts the previous pass's
        // output and any mismatch carries forward.
        ptext = rijndael.Decrypt( ctext );
        Console.WriteLine( string.Format( "Decrypted #{0}: {1}", x, ptext ) );
      }
      
      Console.WriteLine( string.Format( "\nDecrypted   :{0}", ptext )  );
    }
  }

}
