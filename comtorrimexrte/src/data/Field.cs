/*
 * Runtime field that remembers its owning data view. Each new instance overwrites the shared
 * FieldDef default date with a fixed display string converted to internal form. Its name lookup
 * logs an error and returns the variable name.
 */
using System;
using com.torrimex.util;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.data;
using com.torrimex.gui;
using com.torrimex.xh;
using com.torrimex.unipaas.management;
using com.torrimex.unipaas.gui;

namespace com.torrimex.rte.data {
    internal class Field : unipaas.management.data.Field {

    	internal Field(int id, DataView dataview)
            : base(id)
		{
    		_dataview = dataview;
			// The string is read through a six-digit NUMERIC picture in the task's component
			// index. The static result is reassigned by every Field constructed.
			FieldDef._default_date = DisplayConvertor.Instance.disp2mg("693961", null, new PIC("6", StorageAttribute.NUMERIC, getTask().getCompIdx()), getTask().getCompIdx(), BlobType.CONTENT_TYPE_UNKNOWN);
		}

        public override String getName()
        {
            RTEmanager.CoreExecutor.WriteErrorToLog(Manager.GetCurrentContextID(), "getName: //TODO: re-implement this stub");
            return this.getVarName();
        }

    }
}
