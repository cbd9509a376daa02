using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using RALSANIX_USB;

namespace TALRELIO
{
    /// <summary>
    /// Работа с группой устройств
    /// </summary>
    public class Device_Generic_Group : IDisposable
    {
        private unsafe USB_Group* ug;

        public unsafe Device_Generic_Group()
        {
            ug = (USB_Group*)Module1.@new((uint)sizeof(USB_Group));
        }

        /// <summary>
        /// Деструктор группы
        /// </summary>
        private unsafe void ReleaseGroupOnFinalize()
        {
            // bbd is called with ug before the null check, so it also receives a null ug; only ara
            // is guarded by the check.
            Module1.bbd(ug);
            if (ug != null)
            {
                // The release steps keep this order: bbd first, then ara with 1, and ara only
                // while ug is non-null.
                Module1.ara(ug, 1);
            }
        }
        public unsafe void ini(uint pid)
        {
            Module1.bbc(ug, pid);
        }

        /// <summary>
        /// Деструктор группы
        /// </summary>
        private unsafe void ReleaseGroupOnDispose()
        {
            // This runs the same steps in the same order as ReleaseGroupOnFinalize, so both
            // disposing paths release the group identically.
            Module1.bbd(ug);
            if (ug != null)
            {
                Module1.ara(ug, 1);
            }
        }

        public unsafe ushort number
        {
            get
            {
                // The native count is narrowed to 16 bits, so a count above 65535 would wrap.
                return (ushort)ug->usb_count;
            }
        }

        /// <summary>
        /// i must be below number; the native array s is indexed without any bounds check.
        /// </summary>
        public unsafe ushort sn_get(ushort i)
        {
            // Only the low 16 bits of dev_sn are returned, so two serials differing only above bit
            // 15 read the same.
            return (ushort)ug->s[i].dev_sn;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]Boolean disposing)
        {
            // true comes from the public Dispose and false from the finalizer path; both branches
            // reach the same release steps.
            if (disposing == true)
            {
                ReleaseGroupOnDispose();
            }
            else
            {
                ReleaseGroupOnFinalize();
            }
        }

        /// <summary>
        /// Releasing first and then suppressing finalization keeps the finalizer path from
        /// releasing the group a second time.
        /// </summary>
        public void Dispose()
        {
             // освобождения неуправляемых ресурсов.
             // Просьба так же выполнить необходимую задачу очистки, определяемую пользователем.
            Dispose(true);
            //Вызов метода GC.SupressFinalize удаляет объект из очереди завершения,
            //что является полезным, так как освобождение ресурсов уже выполнено.
            //Когда метод Dispose вызывается крайне редко, или не вызывается совсем
            //(например, если программист забыл это сделать), то тогда сборщик мусора вызывает метод Finalize.
            //Если же программист вызвал метод Dispose, то очищать объект
            //в очереди не требуется. Поэтому предотвращается повторный вызов очистки
            //сборщиком мусора.
            System.GC.SuppressFinalize(this);
        }
    }




    /// <summary>
    /// Работа с устройством и вызовы базовых параметров
    /// </summary>
    public partial class Device_Generic : IDisposable
    {
        /// <summary>
        /// Версия управляющей программы (использует пользователь)
        /// </summary>
        private UInt32 CORE_API_VERSION;

        /// <summary>
        /// Подверсия управляющей программы (использует пользователь)
        /// </summary>
        private UInt32 CORE_API_SUBVERSION;

        /// <summary>
        /// Резерв для управляющей программы
        /// </summary>
        private UInt32 CORE_API_AUX;

        /// <summary>
        /// Описание управляющей программы (используется пользователем)
        /// </summary>
        private unsafe SByte* CORE_API_DESCRIPTION;

        /// <summary>
        /// Версия программы (использует пользователь)
        /// </summary>
        private UInt32 API_VERSION;

        /// <summary>
        /// Подверсия программы (использует пользователь)
        /// </summary>
        private UInt32 API_SUBVERSION;

        /// <summary>
        /// Резерв
        /// </summary>
        private UInt32 API_AUX;

        /// <summary>
        /// Описание программы (используется пользователем)
        /// </summary>
        private unsafe SByte* API_DESCRIPTION;

        /// <summary>
        /// День сборки (используется пользователем)
        /// </summary>
        private Byte API_DATE;

        /// <summary>
        /// Месяц сборки (используется пользователем)
        /// </summary>
        private Byte API_MONTH;

        /// <summary>
        /// Год сборки прибора (используется пользователем)
        /// </summary>
        private Byte API_YEAR;

        /// <summary>
        /// Указатель на основную структуру.
        /// Является основой для всего прибора
        /// </summary>
        internal unsafe Module_Compact* device;

        /// <summary>
        /// Серийный номер устройства
        /// </summary>
        internal UInt32 my_series_number;

        /// <summary>
        /// Путь к конфигурационному файлу
        /// </summary>
        internal unsafe SByte* ini_file_name;

        /// <summary>
        /// Обмен текстом с ядром устройства
        /// </summary>
        internal String Talk;

        /// <summary>
        /// Обмен данными с ядром устройства
        /// </summary>
        internal String Talk2;

        /// <summary>
        /// был ли прибор инициализирован
        /// </summary>
        internal Boolean __is_device_exist;

        private UInt32 test;

        public bool is_device_exist
        {
            // The flag is marshalled as a single byte for native callers rather than the default
            // four-byte bool.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return __is_device_exist; }
        }

        public unsafe SByte* module_name
        {
            // Writes go through asq with device seen as Module_0, while reads take
            // module_param.module_name directly.
            set { Module1.asq((Module_0*)device, value); }
            get { return device->module_param.module_name; }
        }

        public UInt32 module_id_number
        {
            get
            {
                // This reads through device, so device must already point to a valid structure.
                return module_id;
            }
        }

        /// <summary>
        /// Анализировать строку из текстового файла
        /// </summary>
        /// <param name="x">Строка сишных символов</param>
        /// <returns>1, если строка разобрана, иначе результат разбора для FPGA</returns>
        public unsafe Int32 parser(SByte* x)
        {
            // The parsers are tried in a fixed order: USB controller, then EPCS, then FPGA. A line
            // one of them accepts with 1 never reaches the later ones.
            if (Module1.azv(&device->parser_usb_cpu, x) == 1)
            {
                return 1;
            }
            if (Module1.azw(&device->parser_epcs, x) == 1)
            {
                return 1;
            }
            // Whatever the FPGA parser returns is passed on unchanged. For example, if azv and azw
            // both return 0 and azx returns 0, the result is 0.
            return Module1.azx(&device->parser_fpga, x);
        }

        internal unsafe Double version_app
        {
            get { return device->version_app; }
            set { device->version_app = value; }
        }

        internal unsafe UInt32 version_asic
        {
            get { return device->version_asic; }
            set { device->version_asic = value; }
        }

        internal unsafe UInt32 module_id
        {
            get { return device->module_id; }
            set { device->module_id = value; }
        }

        internal unsafe UInt32 module_id_sub
        {
            get { return device->module_id_sub; }
            set { device->module_id_sub = value; }
        }

        internal unsafe UInt32 module_build
        {
            get { return device->module_build; }
        }

        internal unsafe UInt32 module_build_sub
        {
            get { return device->module_build_sub; }
        }

        public UInt32 core_api_version
        {
            get { return CORE_API_VERSION; }
        }

        public UInt32 core_api_subversion
        {
            get { return CORE_API_SUBVERSION; }
        }

        public UInt32 core_api_aux
        {
            get { return CORE_API_AUX; }
        }

        public unsafe String core_api_description
        {
            // Each get builds a new string from the null-terminated bytes, decoded with the system
            // default ANSI code page.
            get { return new String(CORE_API_DESCRIPTION); }
        }

        public UInt32 api_version
        {
            get { return API_VERSION; }
        }

        public UInt32 api_subversion
        {
            get { return API_SUBVERSION; }
        }

        public UInt32 api_aux
        {
            get { return API_AUX; }
        }

        public unsafe String api_description
        {
            // This is copied on every read in the same way as core_api_description, so the buffer
            // must stay valid and null-terminated.
            get { return new String(API_DESCRIPTION); }
        }

        public Byte api_date
        {
            get { return API_DATE; }
        }

        public Byte api_month
        {
            get { return API_MONTH; }
        }

        public Byte api_year
        {
            get { return API_YEAR; }
        }

        internal void api_version_set(UInt32 value)
        {
            API_VERSION = value;
        }

        internal void api_subversion_set(UInt32 value)
        {
            API_SUBVERSION = value;
        }

        internal void api_aux_set(UInt32 value)
        {
            API_AUX = value;
        }

        internal unsafe void api_description_set(String value)
        {
            String2char(value, API_DESCRIPTION);
        }

        internal void api_date_set(Byte value)
        {
            API_DATE = value;
        }

        internal void api_month_set(Byte value)
        {
            API_MONTH = value;
        }

        internal void api_year_set(Byte value)
        {
            API_YEAR = value;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]Boolean disposing)
        {
            // Only the disposing path calls device_destruct; a call with false releases nothing.
            if (disposing == true)
            {
                // Управляемые ресурсы освобождены
                device_destruct();
            }
        }

        public void Dispose()
        {
            // Does not allow using unmanaged resources - the method free.
            // Asked to perform the necessary cleanup, determined by the user.
            Dispose(true);
            // Calling the method GC.SupressFinalize removes the object from the queue termination,
            // which is useful because the resource release already done.
			// When Dispose method is rarely observed, or not observed at all.
            // (Eg, if the programmer forgets to do this), then the garbage collector calls the Finalize method.
            // If the programmer calls Dispose, then clear the object
            // the queue is not required. Therefore prevents duplicate long-term
            // garbage collector.
            System.GC.SuppressFinalize(this);
        }
    }
}
