/*
 * Client-side account logic that calls the remote SoftwareUserService to register, log in, and
 * check whether a user name, email or serial number is already taken. Every method opens a fresh
 * proxy from ServiceFactory inside a using block and parses the returned string with
 * ResponseResult.FromString. On any exception it wraps the error in a GJOperateException and
 * passes it to LogicHelper.ProcessException, whose out parameter supplies the returned response.
 * Register and Login share a handshake: fetch a public key for the user name and this machine's
 * MAC address, store it in AppCache.CurrentPublicKey, then encrypt and sign the payload with it,
 * storing the deserialized SolfwareUser in AppCache.CurrentUser on success.
 */
using System;
using Norlanex.Suit.Lottery.Business.SoftwareUserService;
using Norlanex.Suit.Utilities.SystemAccess;
using Norlanex.Suit.Utilities.Security;
using Norlanex.Suit.Utilities.Converts;
using Norlanex.Lottery.Module;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Exceptions;

namespace Norlanex.Suit.Lottery.Business
{
    /// <summary>
    /// 登录逻辑基类
    /// </summary>
    public class LoginLogicBase : ILoginLogic
    {
        #region ILoginLogic 成员

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="pwd">密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="serialNumber">序列号</param>
        /// <returns>响应结果对象</returns>
        public Utilities.Entities.ResponseResult Register(string userName, string pwd, string email, string serialNumber)
        {
            // This is set either from the parsed reply or, on failure, by the out parameter of
            // ProcessException; those are the only two paths that assign it.
            ResponseResult response = null;

            try
            {
                // The password is replaced by its DESProvider.Encrypt output before anything is
                // sent. The pwd argument, the RSA payload and the Register call below therefore
                // all carry this transformed value, never the text the caller passed in.
                pwd = DESProvider.Encrypt(pwd);

                using (SoftwareUserService.SoftwareUserService proxy = ServiceFactory.CreateSoftwareUserService())
                {
                    // The key request sends the user name together with the local network card MAC
                    // address from ComputerHelper.
                    string strXmlPublicKey = proxy.GetPublicKey(userName, ComputerHelper.GetNetCardMacAddress());
                    RSAPublicKey pubKey = RSAPublicKey.FromXmlString(strXmlPublicKey);
                    // The key is cached before Register is called, so AppCache.CurrentPublicKey
                    // keeps it even when registration later fails or throws.
                    AppCache.CurrentPublicKey = pubKey;

                    // Encryption and signing both use one string built by joining software name,
                    // user name, transformed password, email and serial number with no separator.
                    // For example, "S" + "ab" + "x" + "e" + "n" gives "Sabxen". The same fields
                    // are also sent separately in the call below.
                    byte[] encipherText = RSAProvider.EncryptString(AppCache.SoftwareName + userName + pwd + email + serialNumber, pubKey);
                    byte[] digitalSignature = RSAProvider.SignString(AppCache.SoftwareName + userName + pwd + email + serialNumber, pubKey);

                    string strResponse = proxy.Register(AppCache.SoftwareName,
                                                        userName,
                                                        pwd,
                                                        email,
                                                        serialNumber,
                                                        encipherText,
                                                        digitalSignature);

                    response = ResponseResult.FromString(strResponse);

                    // Only a Success code triggers deserialization, and ResultMessage is then read
                    // as SolfwareUser XML. If that conversion throws, control lands in the catch
                    // block, and the success response is replaced by the out value.
                    if (response.CodeEnum == ResponceCodeEnum.Success)
                    {
                        XmlConverter xmlConverter = new XmlConverter(typeof(SolfwareUser));
                        AppCache.CurrentUser = (SolfwareUser)xmlConverter.ConvertFrom(response.ResultMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported as a Register operation and attributed to the Home
                // module name. This covers network errors, key parsing and response parsing.
                GJOperateException gEx = new GJOperateException(ExceptionOperateType.Register, ex.Message, ex);
                LogicHelper.ProcessException(gEx, out response, AppModule.GetModuleName(AppModuleEnum.Home));
            }

            return response;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="pwd">密码</param>
        /// <param name="isValiActive">是否验证记录激活</param>
        /// <returns>响应结果</returns>
        public ResponseResult Login(string userName, string pwd, bool isValiActive)
        {
            ResponseResult response = null;

            try
            {
                pwd = DESProvider.Encrypt(pwd);

                using (SoftwareUserService.SoftwareUserService proxy = ServiceFactory.CreateSoftwareUserService())
                {
                    string strXmlPublicKey = proxy.GetPublicKey(userName, ComputerHelper.GetNetCardMacAddress());
                    RSAPublicKey pubKey = RSAPublicKey.FromXmlString(strXmlPublicKey);

                    AppCache.CurrentPublicKey = pubKey;
                    // Unlike Register, only the transformed password is encrypted and signed here;
                    // the user name travels as a separate plain argument.
                    byte[] encipherText = RSAProvider.EncryptString(pwd, pubKey);
                    byte[] digitalSignature = RSAProvider.SignString(pwd, pubKey);

                    // When isValiActive is false, an empty string is sent in place of
                    // AppCache.SoftwareName; this is the only way the flag reaches the service.
                    string strResponse = proxy.Login(userName, isValiActive ? AppCache.SoftwareName : "", encipherText, digitalSignature);
                    response = ResponseResult.FromString(strResponse);

                    if (response.CodeEnum == ResponceCodeEnum.Success)
                    {
                        XmlConverter xmlConverter = new XmlConverter(typeof(SolfwareUser));
                        AppCache.CurrentUser = (SolfwareUser)xmlConverter.ConvertFrom(response.ResultMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                GJOperateException gEx = new GJOperateException(ExceptionOperateType.Login, ex.Message, ex);
                LogicHelper.ProcessException(gEx, out response, AppModule.GetModuleName(AppModuleEnum.Home));
            }

            return response;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="pwd">密码</param>
        /// <returns>响应结果</returns>
        public ResponseResult Login(string userName, string pwd)
        {
            // Defaults to validation on, so the software name is sent to the service.
            return this.Login(userName, pwd, true);
        }

        /// <summary>
        /// 检查是否用户名已存在
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns>响应结果</returns>
        public  ResponseResult CheckExistUserName(string userName)
        {
            ResponseResult response = null;

            try
            {
                using (SoftwareUserService.SoftwareUserService proxy = ServiceFactory.CreateSoftwareUserService())
                {
                    // The check methods send no key or signature and never modify AppCache; they
                    // only relay the service reply.
                    string responseString = proxy.CheckExistUserName(userName);

                    response = ResponseResult.FromString(responseString);
                }
            }
            catch (Exception ex)
            {
                GJOperateException gEx = new GJOperateException(ExceptionOperateType.Check, ex.Message, ex);
                LogicHelper.ProcessException(gEx, out response, AppModule.GetModuleName(AppModuleEnum.Home));
            }

            return response;
        }

        /// <summary>
        /// 检查是否存在邮箱
        /// </summary>
        /// <param name="email">邮箱</param>
        /// <returns>响应结果</returns>
        public ResponseResult CheckExistEmail(string email)
        {
            ResponseResult response = null;

            try
            {
                using (SoftwareUserService.SoftwareUserService proxy = ServiceFactory.CreateSoftwareUserService())
                {
                    string responseString = proxy.CheckExistEmail(email);
                    response = ResponseResult.FromString(responseString);
                }
            }
            catch (Exception ex)
            {
                GJOperateException gEx = new GJOperateException(ExceptionOperateType.Check, ex.Message, ex);
                LogicHelper.ProcessException(gEx, out response, AppModule.GetModuleName(AppModuleEnum.Home));
            }

            return response;
        }

        /// <summary>
        /// 检查是否已存在序列号
        /// </summary>
        /// <param name="serialNumber">序列号</param>
        /// <returns>响应结果</returns>
        public ResponseResult CheckExistSerialNumber(string serialNumber)
        {
            ResponseResult response = null;

            try
            {
                using (SoftwareUserService.SoftwareUserService proxy = ServiceFactory.CreateSoftwareUserService())
                {
                    // The serial number check is scoped by AppCache.SoftwareName, unlike the user
                    // name and email checks.
                    string responseString = proxy.CheckExistSerialNumber(serialNumber, AppCache.SoftwareName);

                    response = ResponseResult.FromString(responseString);
                }
            }
            catch (Exception ex)
            {
                GJOperateException gEx = new GJOperateException(ExceptionOperateType.Check, ex.Message, ex);
                LogicHelper.ProcessException(gEx, out response, AppModule.GetModuleName(AppModuleEnum.Home));
            }

            return response;
        }

        #endregion
    }
}
