/*
 * Too-many-open-files runtime error, an ERuntimeError with the three usual exception constructors,
 * each passing straight to the base.
 */
using System;

namespace Elrevia.Delphi
{
    [TUnitName("Elrevia.Delphi.System")]
    public class ETooManyOpenFiles : ERuntimeError
    {
        public ETooManyOpenFiles(): base()
        {
        }

        public ETooManyOpenFiles(string message): base(message)
        {
        }

        public ETooManyOpenFiles(string message, Exception innerException): base(message, innerException)
        {
        }
    }
}
