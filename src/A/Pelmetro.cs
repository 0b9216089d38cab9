/*
 * Models objects stored as a header of a Guid and a 64-bit size, where the size counts the 24
 * header bytes plus the body. The abstract base fills its id and size from a file at a given
 * position or takes an id directly. Its protected Render puts that header in front of whatever
 * body a subclass supplies. UnknownAsfObject keeps its body as opaque data and passes it back to
 * the base Render.
 */
using System;

namespace A
{
    public class UnknownAsfObject : AsfObject
    {
        private EKB data;

        public UnknownAsfObject(BFB file, long position) : base(file, position)
        {
            ulong available = (ulong)(((OKB)file).J() - position - 24L);
            // OriginalSize includes the header, so it must be at least 24, and the body must fit
            // both the bytes left and an int; e.g. size 100 gives a 76-byte body. Testing < 24
            // first keeps the subtraction from wrapping.
            if (this.OriginalSize < 24UL || this.OriginalSize - 24UL > available || this.OriginalSize - 24UL > (ulong)int.MaxValue)
            {
                throw new System.IO.InvalidDataException("Object size is out of range.");
            }
            this.data = ((OKB)file).I((int)(this.OriginalSize - 24UL));
        }

        public EKB Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public override EKB Render()
        {
            return this.Render(this.data);
        }
    }

    public abstract class AsfObject
    {
        private Guid id;

        private ulong size;

        public abstract EKB Render();

        protected AsfObject(BFB file, long position)
        {
            if (file == null)
            {
                throw new System.ArgumentNullException(MND.A(17847));
            }
            // Position must lie between 0 and J() minus the 24-byte header.
            if (position < 0L || position > ((OKB)file).J() - 24L)
            {
                throw new System.ArgumentOutOfRangeException(MND.A(201317));
            }
            file.K(position);
            this.id = file.iju();
            this.size = file.ijt();
        }

        protected AsfObject(Guid id)
        {
            this.id = id;
        }

        public Guid Id
        {
            get { return this.id; }
        }

        public ulong OriginalSize
        {
            get { return this.size; }
        }

        public static EKB RenderUnicode(string text)
        {
            EKB ekb = EKB.C(text, DKB.E);
            // A zero word follows the text as its terminator.
            ekb.C(AsfObject.RenderWord((ushort)0));
            return ekb;
        }

        public static EKB RenderDWord(uint num)
        {
            return EKB.C(num, false);
        }

        public static EKB RenderQWord(ulong num)
        {
            return EKB.C(num, false);
        }

        public static EKB RenderWord(ushort num)
        {
            return EKB.C(num, false);
        }

        protected EKB Render(EKB content)
        {
            // Length includes the 24-byte header, so null content yields 24.
            ulong length = (ulong)(((content != null) ? NEH.A(content) : 0) + 24);
            EKB ekb = EKB.C(QFH.A(ref this.id));
            ekb.C(AsfObject.RenderQWord(length));
            ekb.C(content);
            return ekb;
        }
    }
}
