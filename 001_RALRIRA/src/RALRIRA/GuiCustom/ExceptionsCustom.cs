/*
 * Declares exception types that carry no data of their own. Each one derives directly from
 * System.Exception and has only an empty parameterless constructor, so Message is the framework
 * default and the type alone tells a catch block which check failed. Code that needs to report the
 * offending value must log or show it before throwing, because none of these types can hold it.
 */
using System;

namespace RALRIRA.GuiCustom
{
    /// <summary>
    /// No type here derives from another, so catching one of them never catches a sibling. A
    /// handler that wants all of them must catch Exception or list each type separately.
    /// </summary>
    public class ProgramTypeException : Exception
    {
        public ProgramTypeException()
        {
        }
    }

    public class DefinedException : Exception
    {
        public DefinedException()
        {
        }
    }

    public class SubstrateException : Exception
    {
        public SubstrateException()
        {
        }
    }

    public class SubstrateAmountException : Exception
    {
        public SubstrateAmountException()
        {
        }
    }

    public class CellAmountException : Exception
    {
        public CellAmountException()
        {
        }
    }

    public class ProgramCode1Exception : Exception
    {
        public ProgramCode1Exception()
        {
        }
    }

    public class ProgramCode2Exception : Exception
    {
        public ProgramCode2Exception()
        {
        }
    }

    public class SolutionException : Exception
    {
        public SolutionException()
        {
        }
    }

    public class CellTypeCodeException : Exception
    {
        public CellTypeCodeException()
        {
        }
    }

    public class CellTypeCodeIdException : Exception
    {
        public CellTypeCodeIdException()
        {
        }
    }

    public class CellTypeException : Exception
    {
        public CellTypeException()
        {
        }
    }

    public class VolumeException : Exception
    {
        public VolumeException()
        {
        }
    }

    /// <summary>
    /// U1Exception and the other short-named types below follow the same bare pattern, so the
    /// thrower has to record any detail about the failing input before the throw.
    /// </summary>
    public class U1Exception : Exception
    {
        public U1Exception()
        {
        }
    }

    public class T1Exception : Exception
    {
        public T1Exception()
        {
        }
    }

    public class T1MaxException : Exception
    {
        public T1MaxException()
        {
        }
    }

    public class T1PauseException : Exception
    {
        public T1PauseException()
        {
        }
    }

    public class I2Exception : Exception
    {
        public I2Exception()
        {
        }
    }

    public class T2Exception : Exception
    {
        public T2Exception()
        {
        }
    }

    public class T2LimException : Exception
    {
        public T2LimException()
        {
        }
    }

    public class KValueException : Exception
    {
        public KValueException()
        {
        }
    }

    public class TypeOfProgramException : Exception
    {
        public TypeOfProgramException()
        {
        }
    }
}
