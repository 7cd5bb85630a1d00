/*
 * Sends order details to log4net, configured once from Logging.config in the working directory;
 * each order becomes two info entries.
 */
using log4net;
using System.IO;
using TAWireTypesCPPWrapper;

namespace TransactPlugin
{
    static class Logger
    {
        private static ILog logger;

        static Logger()
        {
            FileInfo logConfig = new FileInfo("Logging.config");
            // A missing file makes the static constructor throw, so every use of Logger then fails
            // with TypeInitializationException.
            if (!logConfig.Exists)
            {
                throw new FileNotFoundException("File 'Logging.config' has not been found. Please reinstall the plug-in.", "Logging.config");
            }

            log4net.Config.XmlConfigurator.Configure(logConfig);
            logger = LogManager.GetLogger("Logger");
        }

        public static void Info(WireOrderWrapper order)
        {
            logger.Info("Order type: " + order.orderType);
            logger.Info("Order status: " + order.orderStatus);
        }
    }
}
