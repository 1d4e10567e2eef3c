/*
 * Mutable carrier for an email and a license string, both starting null.
 */
namespace Ixledor.ui {
    public class twopartWebMessage {
        public twopartWebMessage() {
            this.email=null;
            this.license=null; 
        }
        
	    public string email;
	    public string license;
    }
}
