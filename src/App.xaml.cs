using Autofac;
using Autofac.Core;
using Notification.Wpf;
using Notification.Wpf.Controls;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Services.Settings;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using PH.Common;
using PH.Common.Integration.Dispense;
using PH.Common.SMS;
using PH.Dispense.Corum;
using PH.Dispense.FredClassic;
using PH.Dispense.FredNext;
using PH.Dispense.MinfoLegacy;
using PH.Dispense.Posworks;
using PH.Dispense.ZDispense;
using PH.IOC.Autofac;
using SpecialOrders_Calnetec.Services.SMS;
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			loadTheme();

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            CalnetecLocalSettings.subActive = false;
            AutofacServiceLocator.Initialize(initializeAutofacDependencies, typeof(App).Assembly, typeof(ISMSProvider).Assembly);

			initializeNotificationSettings();

			Application.Current.Dispatcher.Invoke((Action)(() =>
		  	{
			  var login = new login();
			  if (!CalnetecLocalSettings.ApplicationLevel.autoLogin) { login.Show(); }
		  	}));
		}


		public void loadTheme()
        {
			var resDict = new ResourceDictionary(); 
			switch (CalnetecLocalSettings.RegistryLevel.Theme)
			{
				case ThemeEnum.Christmas:
					resDict.Add("Burgundy1Colour", Resources["cRed1"]);
					resDict.Add("Burgundy2Colour", Resources["cRed2"]);
					resDict.Add("cGradColour1", Resources["cXmasGrad1"]);
					resDict.Add("cGradColour2", Resources["cXmasGrad2"]);
					resDict.Add("cGradColour3", Resources["cXmasGrad3"]);
					resDict.Add("cGradColour4", Resources["cXmasGrad4"]);
					resDict.Add("cTealLight", Resources["cGreenLight"]);
					resDict.Add("cTeal1", Resources["cGreen1"]);
					resDict.Add("cTeal2", Resources["cGreen2"]);
					resDict.Add("cTeal3", Resources["cGreen3"]);
					resDict.Add("cTeal4", Resources["cGreen4"]);
					resDict.Add("cTeal5", Resources["cGreen5"]);
					resDict.Add("ThemeImage1", Resources["tree"]);
					resDict.Add("ThemeImage2", Resources["santa"]);
					resDict.Add("ThemeImage3", Resources["reindeer"]);
					resDict.Add("ThemeImage4", Resources["lights"]);
					resDict.Add("ThemeImage5", Resources["elves"]);
					resDict.Add("ThemeImageButtons", Resources["snowing"]);
					break;
				case ThemeEnum.NewYear:
					resDict.Add("Burgundy1Colour", Resources["cNYRed1"]);
					resDict.Add("Burgundy2Colour", Resources["cNYRed2"]);
					resDict.Add("cGradColour1", Resources["cNYGrad1"]);
					resDict.Add("cGradColour2", Resources["cNYGrad2"]);
					resDict.Add("cGradColour3", Resources["cNYGrad3"]);
					resDict.Add("cGradColour4", Resources["cNYGrad4"]);
					resDict.Add("cTealLight", Resources["cNYLight"]);
					resDict.Add("cTeal1", Resources["cNY1"]);
					resDict.Add("cTeal2", Resources["cNY2"]);
					resDict.Add("cTeal3", Resources["cNY3"]);
					resDict.Add("cTeal4", Resources["cNY4"]);
					resDict.Add("cTeal5", Resources["cNY5"]);
					resDict.Add("ThemeImage1", Resources["champagne"]);
					resDict.Add("ThemeImage2", Resources["HNY"]);
					resDict.Add("ThemeImage3", Resources["lion"]);
					resDict.Add("ThemeImage4", Resources["defaultImage"]);
					resDict.Add("ThemeImage5", Resources["koala"]);
					resDict.Add("ThemeImageButtons", Resources["fireworks"]);
					break;
				case ThemeEnum.Easter:
					resDict.Add("Burgundy1Colour", Resources["cEasterRed1"]);
					resDict.Add("Burgundy2Colour", Resources["cEasterRed2"]);
					resDict.Add("cGradColour1", Resources["cEasterGrad1"]);
					resDict.Add("cGradColour2", Resources["cEasterGrad2"]);
					resDict.Add("cGradColour3", Resources["cEasterGrad3"]);
					resDict.Add("cGradColour4", Resources["cEasterGrad4"]);
					resDict.Add("cTealLight", Resources["cEasterLight"]);
					resDict.Add("cTeal1", Resources["cEaster1"]);
					resDict.Add("cTeal2", Resources["cEaster2"]);
					resDict.Add("cTeal3", Resources["cEaster3"]);
					resDict.Add("cTeal4", Resources["cEaster4"]);
					resDict.Add("cTeal5", Resources["cEaster5"]);
					resDict.Add("ThemeImage1", Resources["DancingEggs"]);
					resDict.Add("ThemeImage2", Resources["EggBreak"]);
					resDict.Add("ThemeImage3", Resources["defaultImage"]);
					resDict.Add("ThemeImage4", Resources["defaultImage"]);
					resDict.Add("ThemeImage5", Resources["defaultImage"]);
					resDict.Add("ThemeImageButtons", Resources["defaultImage"]);
					break;
				default:
					resDict.Add("Burgundy1Colour", Resources["Burgundy1Colour"]);
					resDict.Add("Burgundy2Colour", Resources["Burgundy2Colour"]);
					resDict.Add("cGradColour1", Resources["cGradColour1"]);
					resDict.Add("cGradColour2", Resources["cGradColour2"]);
					resDict.Add("cGradColour3", Resources["cGradColour3"]);
					resDict.Add("cGradColour4", Resources["cGradColour4"]);
					resDict.Add("cTealLight", Resources["cTealLight"]);
					resDict.Add("cTeal1", Resources["cTeal1"]);
					resDict.Add("cTeal2", Resources["cTeal2"]);
					resDict.Add("cTeal3", Resources["cTeal3"]);
					resDict.Add("cTeal4", Resources["cTeal4"]);
					resDict.Add("cTeal5", Resources["cTeal5"]);
					resDict.Add("ThemeImage1", Resources["defaultImage"]);
					resDict.Add("ThemeImage2", Resources["defaultImage"]);
					resDict.Add("ThemeImage3", Resources["defaultImage"]);
					resDict.Add("ThemeImage4", Resources["defaultImage"]);
					resDict.Add("ThemeImage5", Resources["defaultImage"]);
					resDict.Add("ThemeImageButtons", Resources["defaultImage"]);
					break;
			}
			Application.Current.Resources.MergedDictionaries.Add(resDict);
		}

		private void initializeNotificationSettings() {
			var infoBackground = (SolidColorBrush)Application.Current.Resources["Teal5"];
			var warningBackground = (SolidColorBrush)Application.Current.Resources["Burgundy1"];

			var settings = new NotificationSettings {
				InformationBackgroundColor = infoBackground,
				WarningBackgroundColor = warningBackground,
				MessageSize = 20,
				MessagePosition = NotificationPosition.TopCenter,
				MaxWidth = 400
			};

			var catSettings = new NotificationSettings {
				InformationBackgroundColor = infoBackground,
				WarningBackgroundColor = warningBackground,
				MessageSize = 20,
				MessagePosition = NotificationPosition.Center,
				MaxWidth = 400
			};

			ServiceManager.Initialise(NotificationLayout.Default, new NotificationManager(), settings);
			ServiceManager.Initialise(NotificationLayout.Center, new NotificationManager(), catSettings);

		}

		private void initializeAutofacDependencies(ContainerBuilder builder)
		{
			if (builder == null) { throw new ArgumentNullException(nameof(builder)); }

			initializeSMSProvider(builder);
			initializeDispenseProviders(builder);

			builder.RegisterType<NotificationManager>().As<INotificationManager>().SingleInstance();
			builder.RegisterType<TraceLogger>().AsImplementedInterfaces().SingleInstance();
		}

		private void initializeSMSProvider(ContainerBuilder builder)
		{
			string[] debugOverrides = new string[] { "DEBUG", "TRACE" };

			if (builder == null) { throw new ArgumentNullException(nameof(builder)); }

			builder.RegisterType<PH.SMS.SMSBroadcast.SMSProvider>().AsSelf().SingleInstance();
			builder.RegisterType<PH.SMS.SMSBroadcast.RedirectSMSProvider>().AsSelf().SingleInstance();

            builder.RegisterType<PH.SMS.Cellcast.SMSProvider>().AsSelf().SingleInstance();
            builder.RegisterType<PH.SMS.Cellcast.RedirectSMSProvider>().AsSelf().SingleInstance();

            builder.RegisterType<PH.SMS.Chatti.SMSProvider>().AsSelf().SingleInstance();
            builder.RegisterType<PH.SMS.Chatti.RedirectSMSProvider>().AsSelf().SingleInstance();

            builder.Register(c =>
			{
				var resolver = c.Resolve<IComponentContext>();

				bool useResponseProvider = CalnetecMasterSettings.chemistProfile.allowSMSResponse;

				string overrideMobileNumber = ConfigurationManager.AppSettings["overrideSMSMobileNumber"];
				if (!string.IsNullOrEmpty(overrideMobileNumber)) { 
#if !DEBUG
					Trace.TraceWarning("A debugging SMS override was configured in a release build. Ignored.");
					overrideMobileNumber = null; 
#endif
				}

				ISMSProvider provider = null;
				SMSProviderEnum providerToUse = SMSProviderEnum.None;

				//which provider to use
				if(useResponseProvider) {
					providerToUse = CalnetecMasterSettings.smsProviderDetails.ResponseSMSProvider;
				} else if(CalnetecMasterSettings.chemistProfile.SMSProviderOverride != SMSProviderEnum.None){
					providerToUse = CalnetecMasterSettings.chemistProfile.SMSProviderOverride;
				} else {
					providerToUse = CalnetecMasterSettings.smsProviderDetails.StandardSMSProvider;
				}

				//if a test override is defined...
				if (!string.IsNullOrEmpty(overrideMobileNumber)) {
					if (debugOverrides.Contains(overrideMobileNumber.ToUpper())) {
						provider = resolver.Resolve<DebugSMSProvider>();
					} else {
						//get the number to redirect to if configured, else throw out
						long mobileNumber = 0;
						if (long.TryParse(overrideMobileNumber, out mobileNumber)) {
							//a mobile number override, depends upon configured provider
							switch (providerToUse) {
								case SMSProviderEnum.SMSBroadcast:
									provider = resolver.Resolve<PH.SMS.SMSBroadcast.RedirectSMSProvider>(
										new NamedParameter("overrideMobileNumber", overrideMobileNumber)
										);
									break;
								case SMSProviderEnum.CellCast:
									provider = resolver.Resolve<PH.SMS.Cellcast.RedirectSMSProvider>(
											new NamedParameter("overrideMobileNumber", overrideMobileNumber)
											);
									break;
                                case SMSProviderEnum.Chatti:
                                    provider = resolver.Resolve<PH.SMS.Chatti.RedirectSMSProvider>(
                                            new NamedParameter("overrideMobileNumber", overrideMobileNumber)
                                            );
                                    break;
                                default:
									Trace.TraceWarning($"An unrecognized SMS Provider value of {providerToUse} was configured. Using DebugSMSProvider.");
									provider = resolver.Resolve<DebugSMSProvider>();
									break;
							}
						} else {
							Trace.TraceWarning("An SMS Redirect was indicated in this build but no valid override mobile number was found in the configuration. Using DebugSMSProvider.");

						}
					}
				} else {
					//no test override, use appropriate provider
					switch (providerToUse) {
						case SMSProviderEnum.SMSBroadcast:
							provider = resolver.Resolve<PH.SMS.SMSBroadcast.SMSProvider>();
							break;
                        case SMSProviderEnum.CellCast:
                            provider = resolver.Resolve<PH.SMS.Cellcast.SMSProvider>();
                            break;
                        case SMSProviderEnum.Chatti:
                            provider = resolver.Resolve<PH.SMS.Chatti.SMSProvider>();
                            break;
                        default:
							Trace.TraceWarning($"An unrecognized SMS Provider value of {providerToUse} was configured. Using DebugSMSProvider.");
							break;
					}
				}

				return new SMSDispatcher(new Lazy<ISMSProvider>(() => provider ?? resolver.Resolve<DebugSMSProvider>()));
			})
			.AsImplementedInterfaces()
			.InstancePerDependency();
		}

		private void initializeDispenseProviders(ContainerBuilder builder)
		{
			if (builder == null) { throw new ArgumentNullException(nameof(builder)); }

			builder.RegisterType<DispenseSettingsSerializer>().AsImplementedInterfaces().SingleInstance();
			builder.RegisterType<LegacyDispenseSettingsService>().AsImplementedInterfaces().SingleInstance();

			//register all providers
			builder.RegisterType<CorumDispenseProvider>().AsSelf().SingleInstance();
			builder.RegisterType<FredDispenseProvider>().AsSelf().SingleInstance();
			builder.RegisterType<FredNextDispenseProvider>().AsSelf().SingleInstance();
			builder.RegisterType<MinfoDispenseProvider>().AsSelf().SingleInstance();
			builder.RegisterType<PosworksDispenseProvider>().AsSelf().SingleInstance();
			builder.RegisterType<ZDispenseProvider>().AsSelf().SingleInstance();

			//register json serializer
			builder.RegisterType<DispenseSettingsSerializer>().AsImplementedInterfaces().SingleInstance();
	
			builder.Register<IDispenseProvider>(c => 
				{
					var resolver = c.Resolve<IComponentContext>();

					var siteJsonParam = new NamedParameter("siteSettingsJson", CalnetecMasterSettings.dispenseConnectionInfo.dispenseSiteSettings);
					var serviceJsonParam = new NamedParameter("serviceSettingsJson", CalnetecMasterSettings.dispenseConnectionInfo.dispenseServiceSettingsJson);

					switch(CalnetecMasterSettings.dispenseConnectionInfo.dispenseType) 
					{
						case DispenseProviderIDs.Corum:
							return resolver.Resolve<CorumDispenseProvider>(siteJsonParam, serviceJsonParam);
						case DispenseProviderIDs.FredClassic:
							return resolver.Resolve<FredDispenseProvider>(siteJsonParam, serviceJsonParam);
						case DispenseProviderIDs.FredNext:
							return resolver.Resolve<FredNextDispenseProvider>(siteJsonParam, serviceJsonParam);
						case DispenseProviderIDs.Minfos:
							return resolver.Resolve<MinfoDispenseProvider>(siteJsonParam, serviceJsonParam);
						case DispenseProviderIDs.Posworks:
							return resolver.Resolve<PosworksDispenseProvider>(siteJsonParam, serviceJsonParam);
						case DispenseProviderIDs.ZDispense:
							return resolver.Resolve<ZDispenseProvider>(siteJsonParam, serviceJsonParam);
						default:
							return null;

					}
				})
				.AsImplementedInterfaces()
				.InstancePerDependency();
		}
	}
}
