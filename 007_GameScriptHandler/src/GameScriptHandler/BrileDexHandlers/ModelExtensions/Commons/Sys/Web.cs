using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RalveTra;
using AlvavioReader;
using GuiCommons;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons.Sys
{
    /// <summary>
    /// Web class
    /// </summary>
    static class Web
    {
        /// <summary>
        /// Register old web modules
        /// </summary>
        public static void RegisterMigratedModules()
        {
            // Open url
            var mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    ElementName = "url",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "openUrl",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_openUrl);
        }

        /// <summary>
        /// Hnd Open Url
        /// </summary>
        public static VariableValue Hnd_openUrl(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Sys.Web.OpenUrl(parameters[0].CastToString());

            return null;
        }

        /// <summary>
        /// Register modules
        /// </summary>
        public static void RegisterModules()
        {
            // GetGetURLResponse
            var mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    ElementName = "url",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "getGetURLResponse",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_GetGetURLResponse);

            // GetGetURLResponse
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    ElementName = "url",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter {
                    ElementName = "cancellationTokenId",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "getGetURLResponse",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_GetGetURLResponse2);

            // GetGetURLDownload
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    ElementName = "url",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter {
                    ElementName = "destinationFile",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter {
                    ElementName = "cancellationTokenId",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "getGetURLDownload",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_GetGetURLDownload);
        }

        /// <summary>
        /// Hnd_GetGetURLResponse
        /// </summary>
        public static VariableValue Hnd_GetGetURLResponse(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string url = parameters[0].CastToString();
            string result;
            try
            {
                result = AsyncHelpers.RunSync(() => GetGetUrlResponse(url));
            }
            catch (AggregateException ae)
            {
                throw ae.InnerException;
            }
            catch
            {
                throw;
            }

            return VariableValue.FromString(result);
        }

        /// <summary>
        /// Hnd_GetGetURLResponse_2
        /// </summary>
        public static VariableValue Hnd_GetGetURLResponse2(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string url = parameters[0].CastToString();
            string CancellatioTokennName = parameters[1].CastToString();
            if (!GameData.Singleton.Instance.GameData.ThreadCancellationSources.TryGetValue(CancellatioTokennName, out CancellationTokenSource tok))
                tok = null;
            return VariableValue.FromString(AsyncHelpers.RunSync(() => GetGetUrlResponse(url, tok)));
        }

        /// <summary>
        /// Hnd_GetGetURLDownload
        /// </summary>
        public static VariableValue Hnd_GetGetURLDownload(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string url = parameters[0].CastToString();
            string destinationFile = parameters[1].CastToString();
            string CancellatioTokennName = parameters[2].CastToString();
            destinationFile = Path.Combine(SysConfig.Main.DataFolder, destinationFile);
            if (!IsInsideFolder(SysConfig.Main.DataFolder, destinationFile))
                throw new ArgumentException("The destination file must be inside the data folder.", nameof(destinationFile));

            if (!GameData.Singleton.Instance.GameData.ThreadCancellationSources.TryGetValue(CancellatioTokennName, out CancellationTokenSource tok))
                tok = null;

            return VariableValue.FromString(AsyncHelpers.RunSync(() => GetGetUrlDownload(url, destinationFile, tok)));
        }

        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.Ordinal);
        }


        /// <summary>
        /// GetGetURLbyUrl
        /// </summary>
        async static public Task<string> GetGetUrlResponse(string url)
        {
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
            {
                var response = await client.GetStringAsync(url).ConfigureAwait(false);
                response = response.Replace("\r", "").Replace("\n", "\r\n");

                return response;
            }
        }
        /// <summary>
        /// GetGetURLbyUrl async
        /// </summary>
        async static public Task<string> GetGetUrlResponse(string url, CancellationTokenSource tokenSource)
        {
            string rdd;
            HttpClientHandler hndlr = new HttpClientHandler();
            hndlr.ClientCertificateOptions = ClientCertificateOption.Automatic;
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(hndlr))
            {
                client.DefaultRequestHeaders.ExpectContinue = false;
                using (var response = await client.GetAsync(url, tokenSource?.Token ?? CancellationToken.None).ConfigureAwait(false))
                    rdd = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                rdd = rdd.Replace("\r", "");
                rdd = rdd.Replace("\n", "\r\n");


                return rdd;
            }
        }

        /// <summary>
        /// Download File async
        /// </summary>
        async static public Task<string> GetGetUrlDownload(string url, string destinationFile, CancellationTokenSource tokenSource)
        {
            CancellationToken cancellationToken = new CancellationToken();
            if (tokenSource != null)
                cancellationToken = tokenSource.Token;

            try
            {
#if DEBUG
                Task.Delay(5000, cancellationToken).Wait();
#endif
            }
            catch
            {
                throw;
            }

            HttpClientHandler hndlr = new HttpClientHandler();
            hndlr.ClientCertificateOptions = ClientCertificateOption.Automatic;

            Stream stream;
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(hndlr))
            {
                client.DefaultRequestHeaders.ExpectContinue = false;
                using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    long? totalBytes = response.Content.Headers.ContentLength;
                    stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                    var ms = new MemoryStream();
                    var totalBytesRead = 0;
                    do
                    {
                        var buffer = new byte[16384];
                        var bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);

                        if ((tokenSource != null) && (tokenSource.IsCancellationRequested))
                            return "";
                        if (buffer.Length == 0 || bytesRead == 0)
                            break;

                        totalBytesRead += bytesRead;
                        ms.Write(buffer, 0, bytesRead);

                    } while (true);


                    var fs = AlvavioReader.AlvavioReader.AdvResourceCreate(destinationFile);
                    ms.Seek(0, SeekOrigin.Begin);
                    ms.CopyTo(fs);
                    fs.Flush();
                    fs.Dispose();
                }

                return string.Empty;
            }
        }
    }
}
