namespace SolleNix.CrashReporter.Service
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Класс конфигурации обрабатывающй не перехваченные исключения
    /// </summary>
    public class UnhandledExceptionConfiguration
    {
        /// <summary>
        /// Действие для не менеджед исключения
        /// </summary>
        private readonly Action<Exception, IntPtr> commonExceptionAction;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="UnhandledExceptionConfiguration"/>.
        /// </summary>
        /// <param name="commonExceptionAction">Действие с общим исключением</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UnhandledExceptionConfiguration(Action<Exception, IntPtr> commonExceptionAction)
        {
            this.commonExceptionAction = commonExceptionAction ?? throw new ArgumentNullException(nameof(commonExceptionAction));
        }

        /// <summary>
        /// Необработанное неменеджед исключение
        /// </summary>
        /// <param name="pException">Параметры исключения</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnUnhandledNativeExceptionFilter(IntPtr pException)
        {
            // Native exceptions have no managed object, so null is passed with the raw exception
            // pointer.
            this.commonExceptionAction(null, pException);
        }

        /// <summary>
        /// Необработанное менеджед исключение
        /// </summary>
        /// <param name="exception">Исключение</param>
        /// <returns>True</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnUnhandledManagedException(Exception exception)
        {
            // Zero pointer marks a managed exception; the action must handle either argument being
            // empty.
            this.commonExceptionAction(exception, IntPtr.Zero);
            // Always reports the exception as handled to the caller.
            return true;
        }
    }
}
