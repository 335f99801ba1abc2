// Stand-in for the PH.Common.IoC and PH.IOC.Autofac library parts the program uses: the singleton marker and the service locator.
using System;
using System.Reflection;
using Autofac;
using PH.Common.IoC;
using PH.Common.SMS;

namespace PH.Common.IoC
{
    /// <summary>
    /// Marks a class that the service locator registers as a single instance, as itself and as every
    /// interface it implements.
    /// </summary>
    public interface IResolvableSingleton
    {
    }
}

namespace PH.IOC.Autofac
{
    /// <summary>
    /// Holds the application's Autofac container. Resolve is an instance method so that callers need no
    /// Autofac import.
    /// </summary>
    public class AutofacServiceLocator
    {
        private readonly IContainer _container;

        private AutofacServiceLocator(IContainer container)
        {
            _container = container;
        }

        public static AutofacServiceLocator Instance { get; private set; }

        /// <summary>
        /// Registers every IResolvableSingleton class of the given assemblies (internal ones too) and
        /// DebugSMSProvider, then lets the caller add its own registrations last, so that they win.
        /// </summary>
        public static void Initialize(Action<ContainerBuilder> configure, params Assembly[] assemblies)
        {
            var builder = new ContainerBuilder();

            builder.RegisterAssemblyTypes(assemblies ?? new Assembly[0])
                .Where(t => typeof(IResolvableSingleton).IsAssignableFrom(t))
                .AsSelf()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<DebugSMSProvider>().AsSelf();

            configure?.Invoke(builder);

            Instance = new AutofacServiceLocator(builder.Build());
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
