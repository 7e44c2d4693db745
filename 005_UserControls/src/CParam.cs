/*
 * An integer id and name pair; SetCurrentItemBy selects the combo item whose CtcId and ToString
 * equal ParamId and ParamName.
 */
namespace UserControls
{
	public class CParam
	{
		private int		_paramId;
		private string	_paramName;

		public int		ParamId
		{
			set
			{
				_paramId = value;
			}
			get
			{
				return _paramId;
			}
		}

		public string	ParamName
		{
			set
			{
				_paramName = value;
			}
			get
			{
				return _paramName;
			}
		}

		private CParam()
		{
		}

		private CParam(int id, string name)
		{
			ParamId		= id;
			ParamName	= name;
		}
	}
}
