// Stand-in for Rhino.Mocks, which is not served: a small replacement with only the members the
// fixtures call. The proxies come from Castle.Core's DynamicProxy.
using System;
using Castle.DynamicProxy;
using Rhino.Mocks.Interfaces;

namespace Rhino.Mocks
{
    public static class MockRepository
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>
        /// A mock's virtual members do nothing and return defaults; its other members, and those
        /// of the engine's base classes, run for real.
        /// </summary>
        public static T GenerateMock<T>() where T : class
        {
            return (T)Generator.CreateClassProxy(typeof(T), new DefaultInterceptor());
        }

        private class DefaultInterceptor : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                Type declaring = invocation.Method.DeclaringType;
                if (declaring == typeof(object) || declaring.Namespace == "UnityEngine")
                {
                    invocation.Proceed();
                    return;
                }
                Type returnType = invocation.Method.ReturnType;
                invocation.ReturnValue = returnType.IsValueType && returnType != typeof(void)
                    ? Activator.CreateInstance(returnType)
                    : null;
            }
        }
    }

    public static class RhinoMocksExtensions
    {
        /// <summary>
        /// The call is made once on the mock, where it does nothing; the options returned only
        /// shape a stub that has nothing to return.
        /// </summary>
        public static IMethodOptions<object> Stub<T>(this T mock, Action<T> action) where T : class
        {
            action(mock);
            return new MethodOptions<object>();
        }

        public static IMethodOptions<TResult> Stub<T, TResult>(this T mock, Func<T, TResult> action) where T : class
        {
            action(mock);
            return new MethodOptions<TResult>();
        }
    }

    public static class Arg<T>
    {
        public static IsArg<T> Is
        {
            get { return new IsArg<T>(); }
        }
    }

    public class IsArg<T>
    {
        public T Anything
        {
            get { return default(T); }
        }
    }

    internal class MethodOptions<T> : IMethodOptions<T>, IRepeat<T>
    {
        public IRepeat<T> Repeat
        {
            get { return this; }
        }

        public IMethodOptions<T> IgnoreArguments()
        {
            return this;
        }

        public IMethodOptions<T> Any()
        {
            return this;
        }
    }
}

namespace Rhino.Mocks.Interfaces
{
    public interface IMethodOptions<T>
    {
        IRepeat<T> Repeat { get; }

        IMethodOptions<T> IgnoreArguments();
    }

    public interface IRepeat<T>
    {
        IMethodOptions<T> Any();
    }
}

namespace Rhino.Mocks.Constraints
{
    /// <summary>
    /// Imported by the fixtures under an alias; none of them builds a constraint with it.
    /// </summary>
    public static class With
    {
    }
}
