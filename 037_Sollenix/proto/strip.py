# Usage: strip.py generated.cs out.cs Name1 Name2 ... : drops the top-level types named (first-commit declares them).
import re,sys
src=open(sys.argv[1]).read().split('\n'); out=sys.argv[2]; drop=set(sys.argv[3:])
res=[];i=0;dropped=[]
decl=re.compile(r'^  public (?:sealed |static )?(?:partial )?(?:class|enum) (\w+)\b')
while i<len(src):
    m=decl.match(src[i])
    if m and m.group(1) in drop:
        # back up over doc comments / attributes already emitted
        while res and (res[-1].startswith('  ///') or res[-1].startswith('  [')): res.pop()
        j=i
        while src[j]!='  }': j+=1
        dropped.append(m.group(1)); i=j+1; continue
    res.append(src[i]); i+=1
open(out,'w').write('\n'.join(res))
print(' left out:',' '.join(dropped) or '-')
