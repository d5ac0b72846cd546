using System.Data;

namespace serverlib.Users.Roles {
    /// <summary>
    /// Implementations record success or failure in arCurrentResult, which is passed by ref, rather
    /// than through a return value. The caller owns dbc and must open it first.
    /// </summary>
    public interface IAuthenticator {
        /// <summary>
        /// Verifies the user exists and those credentials work
        /// against the db.
        /// </summary>
        /// <param name="szLogon"></param>
        /// <param name="szPass"></param>
        void AuthenticateUser( string szLogon, string szPass, ref AuthResult arCurrentResult, IDbConnection dbc );
    }

    public interface IAuthenticatorWithLogoff : IAuthenticator {
        /// <summary>
        /// httpApplication is typed as object, so the interface takes no dependency on web types.
        /// </summary>
        void OnUserLogoff( object httpApplication, UserToken ut, IDbConnection dbc );
    } // interface IAuthenticatorWithLogoff

    /// <summary>
    /// Adds an overload that authenticates with an API key alone, with no logon and password.
    /// </summary>
    public interface IAuthenticatorWithKey : IAuthenticatorWithLogoff {
        void AuthenticateUser( string szAPIKey, ref AuthResult arCurrentResult, IDbConnection dbc );
    }
}
